/*
 * Keyboard and mouse fly camera for screen mode. Each frame it reloads the speed from preferences
 * and toggles a lock with the lock key. While unlocked, it sets rotation from accumulated mouse
 * deltas and moves the player in its local frame.
 */
using UnityEngine;

public class PlayerControllerScreen : MonoBehaviour
{
    [Header("Manager References")]
    public GameObject player;

    //Settings
    [Header("Settings / Camera Movement")]
    public KeyCode lockCameraKeyCode = KeyCode.Space;
    public string speedBoostKeyCode = "left shift";
    public float mainSpeed = 100.0f; //regular speed
    public float shiftAdd = 2;
    public float maxShift = 500.0f;

    [Header("Settings / Camera Rotation")]
    public float speedH = 4f;
    public float speedV = 4f;
    public bool lockedMode;
    public float yaw;
    public float pitch;

    void Start()
    {
    }

    void Update()
    {
        SetPlayerSpeed();
        SetLockMode();

        //Sets Camera Rotation
        if (!lockedMode)
        {
            SetCameraRotation();
        }

        //Allow Camera Movement
        if (!lockedMode)
        {
            Vector3 p = GetMovementDirection();

            //Movement Boost
            if (Input.GetKey(speedBoostKeyCode))
            {
                // The boost multiplies by five, so a speed of 10 gives 50 units per second.
                p *= mainSpeed * 5;
            }
            else
            {
                p *= mainSpeed;
            }

            p *= Time.deltaTime;
            player.transform.Translate(p);
        }
    }
    private void SetPlayerSpeed()
    {
        // Overwrites the inspector value every frame; an unset "Player Speed" key yields 0 and
        // stops movement.
        mainSpeed = PlayerPrefs.GetInt("Player Speed");
    }
    private void SetLockMode()
    {
        if (Input.GetKeyDown(lockCameraKeyCode))
        {
            // GetKeyDown makes a held key flip the lock only once.
            lockedMode = !lockedMode;
        }
    }
    private void SetCameraRotation()
    {
        yaw += speedH * Input.GetAxis("Mouse X");
        pitch -= speedV * Input.GetAxis("Mouse Y");

        // Yaw and pitch accumulate without limits and are set as absolute angles, with roll fixed
        // at zero.
        player.transform.eulerAngles = new Vector3(pitch, yaw, 0.0f);
    }
    private Vector3 GetMovementDirection()
    {
        // Opposite keys cancel, and the vector is not normalised, so W together with D moves about
        // 1.41 times faster.
        Vector3 p = new Vector3(0, 0, 0);

        //Up & W
        if (Input.GetKey("up") || Input.GetKey("w"))
        {
            //Forward Vector
            p += new Vector3(0.0f, 0.0f, 1.0f);
        }

        //Down & S
        if (Input.GetKey("down") || Input.GetKey("s"))
        {
            //Backward Vector
            p += new Vector3(0.0f, 0.0f, -1.0f);
        }

        //Left & A
        if (Input.GetKey("left") || Input.GetKey("a"))
        {
            //Left Vector
            p += new Vector3(-1.0f, 0.0f, 0.0f);
        }

        //Right & D
        if (Input.GetKey("right") || Input.GetKey("d"))
        {
            //Right Vector
            p += new Vector3(1.0f, 0.0f, 0.0f);
        }

        return p;
    }
}
