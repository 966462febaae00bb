using UnityEngine;
using UnityEngine.UI;
using Mirror;

/// <summary>
/// Health, armor and ammo references are filled in the Inspector; health is the ReceiveDamage that
/// drives this display.
/// </summary>
public class HealthDisplay : NetworkBehaviour
{
    // Reference to ReceiveDamage
    [SerializeField]
    private ReceiveDamage health;
    // Image for the panel that will hold all of the text and images for the UI
    [SerializeField]
    public GameObject UIParent;


    // Will contain content for the health bar UI
    [SerializeField]
    public Image healthBarImage;
    // Will contain content for the health bar numbers
    [SerializeField]
    public Text hpText;

    // Will contain content for the Armor amount UI
    [SerializeField]
    public Image ArmorImage;
    // Will contain content for the Armor amount numbers
    [SerializeField]
    public Text armorText;

    // Will contain content for the ammo amount UI
    [SerializeField]
    public Image AmmoImage;
    // Will contain content for the Ammo amount numbers
    [SerializeField]
    public Text ammoText;

    void Awake()
    {
        health.ClientOnHealthUpdated += HandleHealthUpdated;
    }

    private void OnDestroy()
    {
        health.ClientOnHealthUpdated -= HandleHealthUpdated;
    }

    /// <summary>
    /// Takes current and maximum health, for example 3 of 10.
    /// </summary>
    public void HandleHealthUpdated(int currentHealth, int maxHealth)
    {
        healthBarImage.fillAmount = (float)currentHealth / maxHealth;
        hpText.text = $"{currentHealth}/{maxHealth}";
    }
}
