using UnityEngine;
using Mirror;


public class PlayerMovement : NetworkBehaviour
{
    // Getting access to the character controller
    [SerializeField]
    private CharacterController controller;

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
    public Transform playerBody;
    public Transform groundCheck;
    // Object that we use to store a layer in to check ( create raycast )
    public LayerMask groundMask;
    private float xRotation;
    private bool isGrounded;

    // Controlling how the camera moves: Euler angles are applied to the camera's transform to control which direction its looking in.
    public float mouseSens = 100f;

    // component that is requireed for a first person controll
    public Camera playerCam;

    [SerializeField]
    private GameObject camPos;
    
    /// <summary>
    /// Runs on each client, so only the local player moves, by its own machine's Input.
    /// </summary>
    void CmdMove()
    {
        if (isLocalPlayer)
        {
            if (controller != null)
            {
                //turns gravity off when on the ground
                isGrounded = Physics.CheckSphere(groundCheck.position, groundDistance, groundMask);
                // The -2 pull keeps the character on the ground.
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
            }
        }
    }

    public override void OnStartAuthority()
    {
        Cursor.lockState = CursorLockMode.Locked;

        // The controller is fetched here, so movement does nothing until authority is granted.
        controller = this.gameObject.GetComponent<CharacterController>();

        // Takes over the one scene camera; Camera.main must exist and playerBody and camPos must
        // be set.
        playerCam = Camera.main;
        playerCam.transform.SetParent(playerBody.transform);
        playerCam.transform.position = camPos.transform.position;
        
    }

    [ClientCallback]
    void Update()
    {
        // Skips moving when no client connection is active.
        if (!NetworkClient.active)
        {
            return;
        }

        CmdMove();

    }
}
