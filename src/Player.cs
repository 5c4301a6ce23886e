/*
 * Chooses between screen, VR and mobile rigs and exposes the active camera and interaction object
 * to other components. Awake reads the "experience" preference into mode, and Start activates the
 * matching rig. UpdateModeType switches rigs at runtime and stores the choice. In screen mode the
 * VRTK canvases listed on the main menu are turned off.
 */
using UnityEngine;
using VRTK;

public class Player : MonoBehaviour
{
    [Header("Current Mode Settings")]
    public Mode mode;

    public GameObject playerCam; //Main Camera to be used
    public GameObject interaction; //Main Interactions Script

    //Screen Settings
    [Header("Screen Mode Settings")]
    public GameObject ScreenObj;
    public GameObject ScreenCam;
    public GameObject ScreenInteraction;

    //VR Settings
    [Header("VR Mode Settings")]
    public GameObject VrObj;
    public GameObject VrCam;
    public GameObject VrInteraction;

    //Mobile Settings
    [Header("Mobile Mode Settings")]
    public GameObject MobileObj;
    public GameObject MobileCam;
    public GameObject MobileInteraction;

    public enum Mode
    {
        Screen,
        Vr,
        Mobile
    }

    private void Awake()
    {
        //Get Playerprefs Mode
        string experience = PlayerPrefs.GetString("experience");
        // Done in Awake so mode is set before the Start methods that call GetModeType run.
        SetModeType(experience);
    }

    void Start()
    {
        EnableViewMode();

        //Disable VRTK Canvas UI's While in Screen Mode
        if (mode == Player.Mode.Screen)
        {
            disableVrCanvas();
            print("Disable VR");
        }
    }

    void Update()
    {
    }

    //Set Player PlayerPref Enums
    private void SetModeType(string experience)
    {
        // The preference strings differ from GetModeType's output: "VR" and "2D" here, "Vr" and
        // "Screen" there; an unknown string leaves mode unchanged.
        if (experience == "VR")
        {
            mode = Mode.Vr;
        }
        else if (experience == "2D")
        {
            mode = Mode.Screen;
        }
        else if (experience == "Mobile")
        {
            mode = Mode.Mobile;
        }
    }

    public void UpdateModeType(string experience)
    {
        //Set Playerprefs Based on Menu
        PlayerPrefs.SetString("experience", experience);

        // The rig of the mode left behind is switched off, so one camera runs.
        GameObject previous = GetActiveModeObj();
        SetModeType(experience);
        // previous is read before the mode changes; if the mode stays the same, its rig stays
        // active.
        if (previous != GetActiveModeObj()) previous.SetActive(false);
        EnableViewMode();

        //Disable VRTK Canvas UI's While in Screen Mode
        if (mode == Player.Mode.Screen)
        {
            disableVrCanvas();
            print("Disable VR");
        }
    }

    private void EnableViewMode()
    {
        // Only activates the chosen rig and leaves the others as they are, which is why
        // UpdateModeType deactivates the old one.
        switch (mode)
        {
            case Mode.Screen:

                ScreenObj.SetActive(true);

                playerCam = ScreenCam;
                interaction = ScreenInteraction;

                break;

            case Mode.Vr:

                VrObj.SetActive(true);

                playerCam = VrCam;
                interaction = VrInteraction;

                break;

            case Mode.Mobile:

                MobileObj.SetActive(true);

                playerCam = MobileCam;
                interaction = MobileInteraction;

                break;
        }
    }

    public string GetModeType()
    {
        switch (mode)
        {
            case Mode.Screen:

                return "Screen";

            case Mode.Vr:

                return "Vr";

            case Mode.Mobile:

                return "Mobile";

            default:

                // Reached only for a mode value outside the three declared ones; returns the text
                // "null", not a null reference.
                return "null";
        }
    }

    public GameObject GetActiveModeObj()
    {
        switch (mode)
        {
            case Mode.Screen:

                return ScreenObj;

            case Mode.Vr:

                return VrObj;

            case Mode.Mobile:

                return MobileObj;

            default:

                return null;
        }
    }

    private void disableVrCanvas()
    {
        // Looks the menu up by object name, so it must be named "MainMenu" and be active for Find
        // to return it.
        GameObject mainMenu = GameObject.Find("MainMenu");

        for (int i = 0; i < mainMenu.GetComponent<GV_MainMenu>().VRObjs.Length; i++)
        {
            mainMenu.GetComponent<GV_MainMenu>().VRObjs[i].GetComponent<VRTK_UICanvas>().enabled = false;
        }
    }

    public void MoveToCenter()
    {
        // The target is the centre of the current model's renderer bounds, in world space.
        Vector3 center = GenomeManager.Instance.currentModelObj.GetComponent<Renderer>().bounds.center;

        GenomeManager.Instance.Player.transform.position = center;
    }
}
