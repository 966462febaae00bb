using UnityEngine;

public class Bullet : MonoBehaviour
{
    [SerializeField]
    private float launchForce = 10;
    private Rigidbody rb;

    public int damage = 1;

    //Bullet refers to the bullets launched by the gun. They launch in the gun's forward direction and will deal damage to enemies that it comes into contact with.

    private void Start()
    {
        rb = this.GetComponent<Rigidbody>();

        // Velocity is set once, so launch direction follows the rotation at spawn time.
        rb.velocity = this.transform.forward * launchForce;
    }

    [SerializeField]
    private string enemyTag;
    public bool isLocal = true;
    private void OnTriggerEnter(Collider other)
    {
        Debug.Log("Hello");
        // Only copies with isLocal set deal damage, so each hit is counted once.
        if (other.tag == enemyTag && isLocal)
        {
            other.gameObject.GetComponent<ReceiveDamage>().TakeDamage(damage);
        }
        // Bullets pass through each other but are removed on touching anything else, enemies
        // included.
        if (other.tag != "Bullet")
        {
            Destroy(this.gameObject);
        }
    }
}
