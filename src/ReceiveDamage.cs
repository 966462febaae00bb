using System;
using Mirror;
using UnityEngine;

/// <summary>
/// Health of the object it sits on: bullets lower it through TakeDamage, listeners such as
/// HealthDisplay hear the current and maximum health, and at zero the object is destroyed.
/// </summary>
public class ReceiveDamage : NetworkBehaviour
{
    [SerializeField]
    private int maxHealth = 10;
    private int currentHealth;

    // Tells listeners the current and maximum health after each change
    public event Action<int, int> ClientOnHealthUpdated;

    private void Awake()
    {
        currentHealth = maxHealth;
    }

    public void TakeDamage(int damage)
    {
        currentHealth = Math.Max(currentHealth - damage, 0);
        ClientOnHealthUpdated?.Invoke(currentHealth, maxHealth);

        if (currentHealth == 0)
        {
            Destroy(gameObject);
        }
    }
}
