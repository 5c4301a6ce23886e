/*
 * Drives the main menu buttons: it loads scenes by name, quits the app, switches between the VR
 * and 2D control help panels, and stores the chosen experience type in PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour
{
    public GameObject controlsVR_btn;
    public GameObject controls2D_btn;
    public GameObject controlsVR;
    public GameObject controls2D;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OpenScene(string sceneName)
    {
        SceneManager.LoadScene(sceneName);
    }

    public void QuitApp() { Application.Quit(); }

    public void enableControls(string ctrl)
    {
        // Shows the chosen panel and disables that panel's own button so it cannot be picked
        // again; any string other than "VR" or "2D" changes nothing.
        if (ctrl == "VR")
        {
            controlsVR.SetActive(true);
            controls2D.SetActive(false);
            controlsVR_btn.GetComponent<Button>().interactable = false;
            controls2D_btn.GetComponent<Button>().interactable = true;
        }
        else if (ctrl == "2D")
        {
            controlsVR.SetActive(false);
            controls2D.SetActive(true);
            controlsVR_btn.GetComponent<Button>().interactable = true;
            controls2D_btn.GetComponent<Button>().interactable = false;
        }
    }

    public void SetCredits() { }

    /// <summary>
    /// Stored as a string under the "experience" key.
    /// </summary>
    public void SetExperienceType(string type) { PlayerPrefs.SetString("experience", type); }
}
