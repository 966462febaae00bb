using UnityEngine;
using Mirror;

public class MyNetworkPlayer : NetworkBehaviour
{
    // Speed is the value that tells how fast the player moves
    public float speed = 12f;
    // Gravity is telling it what the pull of gravity is
    public float gravity = -9.81f;
    // Controls how close you can get to the ground before your player hit times. This is to help how "grounded" you are
    public float groundDistance = 0.4f;
    // control how high your player will jump
    public float jumpHeight = 5f;

    private Vector3 velocity;

    // Makes a whole item in the heararchy where we can get vertical position. holds data without rendering it cuz its empty
    public Transform groundCheck;
    // Object that we use to store a layer in to check ( create raycast )
    public LayerMask groundMask;
    private bool isGrounded;

    // Controlling how the camera moves: Euler angles are applied to the camera's transform to control which direction its looking in.
    public float mouseSens = 100f;
    private float xRotation;
    private float yRotation;

    [SerializeField]
    private CharacterController controller;
    private Camera cam;
    [SerializeField]
    private Transform playerBody;
    [SerializeField]
    private GameObject camPos;

    [SerializeField]
    private Bullet bulletPrefab;




    // Update is called once per frame
    void Update()
    {
        // Only the owning client reads input and fires.
        if (!hasAuthority)
        {
            return;
        }

        Fire();

    }

    void Fire()
    {
        if (!hasAuthority)
        {
            return;
        }
        else if (!Input.GetKeyDown(KeyCode.Mouse0))
        {
            return;
        }

        // A host already spawns the bullet through CmdFire, so only a remote client makes its own
        // local copy right away.
        if (!isServer)
        {
            Bullet bulletInstance = Instantiate(
            bulletPrefab,
            transform.position,
            transform.rotation
            );
            bulletInstance.isLocal = false;
        }

        // The send time goes along so the server and others can measure lag.
        CmdFire(transform.position, NetworkTime.time);
    }

    [Command]
    void CmdFire(Vector3 position, double networkTime)
    {
        // Lag is computed here but not used to move the bullet forward.
        double lag = NetworkTime.time - networkTime;

        Instantiate(
        bulletPrefab,
        position,
        transform.rotation
        );

        // Every client receives this, including the one that already made its local copy.
        RpcFire(position, networkTime);
    }

    [ClientRpc]
    void RpcFire(Vector3 position, double networkTime)
    {
        // The owner already spawned its bullet in Fire and the server in CmdFire, so both skip a
        // second copy.
        if (hasAuthority || isServer)
        {
            return;
        }

        double lag = NetworkTime.time - networkTime;

        Bullet bulletInstance = Instantiate(
           bulletPrefab,
           position,
           transform.rotation
        );
        bulletInstance.isLocal = false;
    }


    /// <summary>
    /// This has no Command attribute and is never called, so it runs locally if anything calls it.
    /// </summary>
    void CmdMove()
    {
        if (isLocalPlayer)
        {
            if (controller != null)
            {
                //turns gravity off when on the ground
                isGrounded = Physics.CheckSphere(groundCheck.position, groundDistance, groundMask);
                if (isGrounded && velocity.y < 0)
                {
                    velocity.y = -2f;
                }
                velocity.y += gravity * Time.deltaTime;

                controller.Move(velocity * Time.deltaTime);

                //jump code
                if (Input.GetButtonDown("Jump") && isGrounded)
                {
                    velocity.y += jumpHeight;
                }
                // Takes move input and translates it into vector.
                float x = Input.GetAxis("Horizontal");
                float z = Input.GetAxis("Vertical");

                Vector3 move = transform.right * x + transform.forward * z;

                controller.Move(move * speed * Time.deltaTime);

                float mouseX = Input.GetAxis("Mouse X") * mouseSens * Time.deltaTime;
                float mouseY = Input.GetAxis("Mouse Y") * mouseSens * Time.deltaTime;


                xRotation -= mouseY;
                // Pitch stays between straight up and straight down, -90 to 90 degrees.
                xRotation = Mathf.Clamp(xRotation, -90f, 90f);


                // Pitch goes on playerBody alone, while yaw at the line below turns the whole
                // object.
                playerBody.localRotation = Quaternion.Euler(xRotation, 0f, 0f);

                transform.Rotate(Vector3.up * mouseX);
            }
        }
    }

}
