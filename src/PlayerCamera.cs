using UnityEngine;
using Mirror;
using UnityEngine.SceneManagement;

public class PlayerCamera : NetworkBehaviour
{
    // Controlling how the camera moves: Euler angles are applied to the camera's transform to control which direction its looking in.
    [SerializeField]
    private float mouseSens = 100f;
    private Camera mainCam;
    private float xRotation;

    [SerializeField]
    private Transform playerBody;
    [SerializeField]
    private Transform camPos;


    private void Awake()
    {
        // Camera.main is read in Awake, before any player moves it, so each player keeps the scene
        // camera.
        mainCam = Camera.main;
    }

    void Update()
    {
        //second condition makes sure only the hasauthority person can control it
        if (playerBody != null && isLocalPlayer == true)
        {
            //Getting the Input
            float mouseX = Input.GetAxis("Mouse X") * mouseSens * Time.deltaTime;
            float mouseY = Input.GetAxis("Mouse Y") * mouseSens * Time.deltaTime;

            xRotation -= mouseY;
            xRotation = Mathf.Clamp(xRotation, -90f, 90f);

            // up and down is X
            playerBody.localRotation = Quaternion.Euler(xRotation, 0f, 0f);

            // Rotates it
            transform.Rotate(Vector3.up * mouseX);
        }
    }

    public override void OnStartLocalPlayer()
    {
        if (mainCam != null && camPos != null)
        {
            mainCam.orthographic = false;
            // Parenting lets the camera follow camPos as the player moves and turns.
            mainCam.transform.SetParent(camPos.transform);
            mainCam.transform.position = camPos.transform.position;
            // Zero local angles make the camera face the same way as camPos.
            mainCam.transform.localEulerAngles = new Vector3(0f, 0f, 0f);

            Cursor.lockState = CursorLockMode.Locked;
        }
    }

    public override void OnStopClient()
    {
        if (isLocalPlayer && mainCam != null)
        {
            mainCam.transform.SetParent(null);
            // Moves the camera into the active scene so it is not destroyed along with the player.
            SceneManager.MoveGameObjectToScene(mainCam.gameObject, SceneManager.GetActiveScene());

            mainCam.orthographic = true;
            // After leaving, the camera sits 70 units up looking straight down as an orthographic
            // overview.
            mainCam.transform.localPosition = new Vector3(0, 70, 0);
            mainCam.transform.localEulerAngles = new Vector3(90, 0, 0);
            Cursor.lockState = CursorLockMode.None;
        }
    }
}
