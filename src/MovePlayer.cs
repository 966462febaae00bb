/*
 * Moves only the local player each frame with a CharacterController: a ground sphere check caps
 * falling speed, gravity builds up in velocity, and horizontal input moves the player relative to
 * its facing.
 */
using Mirror;
using UnityEngine;

public class MovePlayer : NetworkBehaviour
{
    [SerializeField]
    private float speed = 6f;

    public float gravity = -9.81f;
    public float groundDistance = 0.4f;
    public float jumpHeight = 5f;

    private Vector3 velocity;
    public Transform groundCheck;
    public LayerMask groundMask;
    private bool isGrounded;

    private CharacterController controller;


    void Start()
    {
        controller = this.gameObject.GetComponent<CharacterController>();
    }

    void Update()
    {
        if (isLocalPlayer)
        {
            //turns gravity off when on the ground
            isGrounded = Physics.CheckSphere(groundCheck.position, groundDistance, groundMask);
            if (isGrounded && velocity.y < 0)
            {
                // Replaces the built-up fall speed once grounded, so gravity does not keep growing
                // while standing.
                velocity.y = -2f;
            }
            velocity.y += gravity * Time.deltaTime;

            controller.Move(velocity * Time.deltaTime);

            //jump code
            if (Input.GetButtonDown("Jump") && isGrounded)
            {
                // Added after this frame's vertical Move, so the jump takes effect on the next
                // frame.
                velocity.y += jumpHeight;
            }
            // Takes move input and translates it into vector.
            float x = Input.GetAxis("Horizontal");
            float z = Input.GetAxis("Vertical");

            Vector3 move = transform.right * x + transform.forward * z;

            // For example, full forward input (z = 1) at speed 6 moves 6 units per second.
            controller.Move(move * speed * Time.deltaTime);
        }

    }
}
