/*
 * Moves a camera with touch controls: a joystick turns it and two hold buttons push it along its
 * own forward axis. Each frame, rotation is applied first and then movement, which reads the
 * buttons' pressed flags.
 */
using UnityEngine;

//Unity Event System
using UnityEngine.EventSystems;

public class PlayerControllerMobile : MonoBehaviour
{
    [Header("Manager References")]
    public GameObject cam;

    //Button References
    [Header("Settings / Button References")]
    public VariableJoystick joystickControl_btn;
    public GameObject moveForward_btn;
    public GameObject moveBackward_btn;

    //Camera Rotation
    [Header("Settings / Camera Rotation")]
    public float rotationSpeed = 0.01f;
    
    //Camera Movement
    [Header("Settings / Camera Movement")]
    public float movementSpeed = 100f;

    void Update()
    {
        HandleCameraRotation();
        HandleCameraMovement();
    }

    /// <summary>
    /// Rotation is in degrees per frame, not per second: a joystick at full tilt with speed 0.01
    /// turns 0.01 degrees each frame.
    /// </summary>
    private void HandleCameraRotation()
    {
        cam.transform.LookAt(cam.transform);

        //Joystick Control Camera Horizontal Rotation
        cam.transform.Rotate(Vector3.up, joystickControl_btn.Horizontal * rotationSpeed);

        //Joystick Control Camera Vertical Rotation
        cam.transform.Rotate(Vector3.left, joystickControl_btn.Vertical * rotationSpeed);
    }

    public void HandleCameraMovement()
    {
        if(moveForward_btn.GetComponent<UiButtonMobile>().buttonPressed)
        {
            HandleCameraMovementForward();
        }

        // Both checks run, so holding both buttons cancels the motion out.
        if(moveBackward_btn.GetComponent<UiButtonMobile>().buttonPressed)
        {
            HandleCameraMovementBackward();
        }
    }

    public void HandleCameraMovementForward()
    {
        Vector3 p = new Vector3(0,0,0);

        p += new Vector3(0, 0, 1);
        p *= movementSpeed;

        p *= Time.deltaTime;
        // Translate works in the camera's local space; at speed 100 and 60 frames per second each
        // frame moves about 1.67 units.
        cam.transform.Translate(p);
    }
    public void HandleCameraMovementBackward()
    {
        Vector3 p = new Vector3(0, 0, 0);

        p += new Vector3(0, 0, -1);
        p *= movementSpeed;

        p *= Time.deltaTime;
        cam.transform.Translate(p);
    }
}
