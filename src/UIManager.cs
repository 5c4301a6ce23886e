/*
 * Switches the app's menu canvases between a full-screen overlay and a world-space panel floating
 * in front of the player's camera, and keeps the expand and shrink view buttons in step with that
 * state. ExpandPanel and ShrinkPanel act on all eight sections that the GenomeManager object
 * exposes, while ExpandPanelUI and ShrinkPanelUI act on a single panel passed in and leave the
 * buttons alone. Both the GenomeManager and Player objects are found by name in the scene on every
 * call, so both must exist. Shrinking copies anchors, size and scale from sampleWorldSpace, then
 * sets each panel's position and rotation from the camera.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UIElements;

public class UIManager : MonoBehaviour
{
    //Using to retrieve Original Scale, anchor presets and position
    public GameObject sampleWorldSpace;
    public GameObject sampleScreenSpace;

    //Buttons in window that expand/shrink views
    public GameObject[] viewExpandBtn;
    public GameObject[] viewShrinkBtn;

    //Set of Expand and Shrink Buttons for Data Panels (This set that we can pass panel to specific btn)
    public List<GameObject> viewExpandDataPanelBtn;
    public List<GameObject> viewShrinkDataPanelBtn;

    //Start is called before the first frame update
    void Start()
    {
        // Runs once, so the VR hiding happens only at start; ToggleBtns does not check the mode,
        // so a later ExpandPanel or ShrinkPanel call shows one button set again.
        DisableViewBtnVR();   
    }

    // Update is called once per frame
    void Update()
    {
       
    }
    private void DisableViewBtnVR()
    {
        // GameObject.Find returns null when no object named Player exists, and this line then
        // throws, as it does if that object has no Player component.
        var playerMode = GameObject.Find("Player").GetComponent<Player>().mode;
        // Only VR mode hides the buttons; in any other mode they keep the active state they have
        // in the scene.
        if (playerMode == Player.Mode.Vr)
        {
            for (int i = 0; i < viewExpandBtn.Length; i++)
            {
                viewExpandBtn[i].SetActive(false);
            }

            for (int i = 0; i < viewShrinkBtn.Length; i++)
            {
                viewShrinkBtn[i].SetActive(false);
            }
        }
    }
    public void OpenScene(string sceneName)
    {
        // Loads by name with the default single mode, so the current scene, including this
        // manager, is replaced; the name must match a scene included in the build.
        UnityEngine.SceneManagement.SceneManager.LoadScene(sceneName);
    }
    /// <summary>
    /// type is true for the expanded state, which hides every expand button and shows every shrink
    /// button; false gives the reverse.
    /// </summary>
    private void ToggleBtns(bool type) //Makes View Buttons Active when the UI panels is expanded
    {
        for(int i = 0; i < viewExpandBtn.Length; i++)
        {
            viewExpandBtn[i].SetActive(!type);
        }

        for (int i = 0; i < viewShrinkBtn.Length; i++)
        {
            viewShrinkBtn[i].SetActive(type);
        }
    }

    public void ExpandPanel()
    {
        // Each section is fetched with its own Find and GetComponent call; every section field
        // must be assigned and carry a Canvas, or the matching line below throws.
        GameObject settings = GameObject.Find("GenomeManager").GetComponent<GenomeManager>().Section_Settings;
        GameObject mainMenu = GameObject.Find("GenomeManager").GetComponent<GenomeManager>().Section_MainMenu;
        GameObject dataPanels = GameObject.Find("GenomeManager").GetComponent<GenomeManager>().Section_DataPanels;
        GameObject fileSystem = GameObject.Find("GenomeManager").GetComponent<GenomeManager>().Section_FileSystem;
        GameObject overview = GameObject.Find("GenomeManager").GetComponent<GenomeManager>().Section_Overview;
        GameObject search = GameObject.Find("GenomeManager").GetComponent<GenomeManager>().Section_Search;
        GameObject exit = GameObject.Find("GenomeManager").GetComponent<GenomeManager>().Section_Exit;
        GameObject controls = GameObject.Find("GenomeManager").GetComponent<GenomeManager>().Section_Controls;

        // In overlay mode the Canvas sizes and places itself over the screen, so no RectTransform
        // values or camera placement are needed here, unlike in ShrinkPanel.
        settings.GetComponent<Canvas>().renderMode = RenderMode.ScreenSpaceOverlay;
        mainMenu.GetComponent<Canvas>().renderMode = RenderMode.ScreenSpaceOverlay;
        dataPanels.GetComponent<Canvas>().renderMode = RenderMode.ScreenSpaceOverlay;
        fileSystem.GetComponent<Canvas>().renderMode = RenderMode.ScreenSpaceOverlay;
        overview.GetComponent<Canvas>().renderMode = RenderMode.ScreenSpaceOverlay;
        search.GetComponent<Canvas>().renderMode = RenderMode.ScreenSpaceOverlay;
        exit.GetComponent<Canvas>().renderMode = RenderMode.ScreenSpaceOverlay;
        controls.GetComponent<Canvas>().renderMode = RenderMode.ScreenSpaceOverlay;
        // Shows the shrink buttons so the user can return the sections to world space.
        ToggleBtns(true); //Since Panel is Expanded, View Shrink Btns are active
    }

    public void ShrinkPanel()
    {
        GameObject settings = GameObject.Find("GenomeManager").GetComponent<GenomeManager>().Section_Settings;
        GameObject mainMenu = GameObject.Find("GenomeManager").GetComponent<GenomeManager>().Section_MainMenu;
        GameObject dataPanels = GameObject.Find("GenomeManager").GetComponent<GenomeManager>().Section_DataPanels;
        GameObject fileSystem = GameObject.Find("GenomeManager").GetComponent<GenomeManager>().Section_FileSystem;
        GameObject overview = GameObject.Find("GenomeManager").GetComponent<GenomeManager>().Section_Overview;
        GameObject search = GameObject.Find("GenomeManager").GetComponent<GenomeManager>().Section_Search;
        GameObject exit = GameObject.Find("GenomeManager").GetComponent<GenomeManager>().Section_Exit;
        GameObject controls = GameObject.Find("GenomeManager").GetComponent<GenomeManager>().Section_Controls;

        // For each section the RectTransform values are copied while it is still in overlay mode,
        // the mode is then switched to WorldSpace, and the scale is written once more after the
        // switch so the sample's scale is what remains.
        settings.GetComponent<RectTransform>().anchoredPosition = sampleWorldSpace.GetComponent<RectTransform>().anchoredPosition;
        settings.GetComponent<RectTransform>().anchorMin = sampleWorldSpace.GetComponent<RectTransform>().anchorMin;
        settings.GetComponent<RectTransform>().anchorMax = sampleWorldSpace.GetComponent<RectTransform>().anchorMax;
        settings.GetComponent<RectTransform>().sizeDelta = sampleWorldSpace.GetComponent<RectTransform>().sizeDelta;
        settings.GetComponent<RectTransform>().localScale = sampleWorldSpace.GetComponent<RectTransform>().localScale;
        // In world space the canvas becomes an object in the 3D scene, placed by its transform
        // instead of filling the screen.
        settings.GetComponent<Canvas>().renderMode = RenderMode.WorldSpace;
        settings.transform.localScale = sampleWorldSpace.transform.localScale;

        mainMenu.GetComponent<RectTransform>().anchoredPosition = sampleWorldSpace.GetComponent<RectTransform>().anchoredPosition;
        mainMenu.GetComponent<RectTransform>().anchorMin = sampleWorldSpace.GetComponent<RectTransform>().anchorMin;
        mainMenu.GetComponent<RectTransform>().anchorMax = sampleWorldSpace.GetComponent<RectTransform>().anchorMax;
        mainMenu.GetComponent<RectTransform>().sizeDelta = sampleWorldSpace.GetComponent<RectTransform>().sizeDelta;
        mainMenu.GetComponent<RectTransform>().localScale = sampleWorldSpace.GetComponent<RectTransform>().localScale;
        mainMenu.GetComponent<Canvas>().renderMode = RenderMode.WorldSpace;
        mainMenu.transform.localScale = sampleWorldSpace.transform.localScale;

        dataPanels.GetComponent<RectTransform>().anchoredPosition = sampleWorldSpace.GetComponent<RectTransform>().anchoredPosition;
        dataPanels.GetComponent<RectTransform>().anchorMin = sampleWorldSpace.GetComponent<RectTransform>().anchorMin;
        dataPanels.GetComponent<RectTransform>().anchorMax = sampleWorldSpace.GetComponent<RectTransform>().anchorMax;
        dataPanels.GetComponent<RectTransform>().sizeDelta = sampleWorldSpace.GetComponent<RectTransform>().sizeDelta;
        dataPanels.GetComponent<RectTransform>().localScale = sampleWorldSpace.GetComponent<RectTransform>().localScale;
        dataPanels.GetComponent<Canvas>().renderMode = RenderMode.WorldSpace;
        dataPanels.transform.localScale = sampleWorldSpace.transform.localScale;

        fileSystem.GetComponent<RectTransform>().anchoredPosition = sampleWorldSpace.GetComponent<RectTransform>().anchoredPosition;
        fileSystem.GetComponent<RectTransform>().anchorMin = sampleWorldSpace.GetComponent<RectTransform>().anchorMin;
        fileSystem.GetComponent<RectTransform>().anchorMax = sampleWorldSpace.GetComponent<RectTransform>().anchorMax;
        fileSystem.GetComponent<RectTransform>().sizeDelta = sampleWorldSpace.GetComponent<RectTransform>().sizeDelta;
        fileSystem.GetComponent<RectTransform>().localScale = sampleWorldSpace.GetComponent<RectTransform>().localScale;
        fileSystem.GetComponent<Canvas>().renderMode = RenderMode.WorldSpace;
        fileSystem.transform.localScale = sampleWorldSpace.transform.localScale;


        overview.GetComponent<RectTransform>().anchoredPosition = sampleWorldSpace.GetComponent<RectTransform>().anchoredPosition;
        overview.GetComponent<RectTransform>().anchorMin = sampleWorldSpace.GetComponent<RectTransform>().anchorMin;
        overview.GetComponent<RectTransform>().anchorMax = sampleWorldSpace.GetComponent<RectTransform>().anchorMax;
        overview.GetComponent<RectTransform>().sizeDelta = sampleWorldSpace.GetComponent<RectTransform>().sizeDelta;
        overview.GetComponent<RectTransform>().localScale = sampleWorldSpace.GetComponent<RectTransform>().localScale;
        overview.GetComponent<Canvas>().renderMode = RenderMode.WorldSpace;
        overview.transform.localScale = sampleWorldSpace.transform.localScale;

        search.GetComponent<RectTransform>().anchoredPosition = sampleWorldSpace.GetComponent<RectTransform>().anchoredPosition;
        search.GetComponent<RectTransform>().anchorMin = sampleWorldSpace.GetComponent<RectTransform>().anchorMin;
        search.GetComponent<RectTransform>().anchorMax = sampleWorldSpace.GetComponent<RectTransform>().anchorMax;
        search.GetComponent<RectTransform>().sizeDelta = sampleWorldSpace.GetComponent<RectTransform>().sizeDelta;
        search.GetComponent<RectTransform>().localScale = sampleWorldSpace.GetComponent<RectTransform>().localScale;
        search.GetComponent<Canvas>().renderMode = RenderMode.WorldSpace;
        search.transform.localScale = sampleWorldSpace.transform.localScale;

        exit.GetComponent<RectTransform>().anchoredPosition = sampleWorldSpace.GetComponent<RectTransform>().anchoredPosition;
        exit.GetComponent<RectTransform>().anchorMin = sampleWorldSpace.GetComponent<RectTransform>().anchorMin;
        exit.GetComponent<RectTransform>().anchorMax = sampleWorldSpace.GetComponent<RectTransform>().anchorMax;
        exit.GetComponent<RectTransform>().sizeDelta = sampleWorldSpace.GetComponent<RectTransform>().sizeDelta;
        exit.GetComponent<RectTransform>().localScale = sampleWorldSpace.GetComponent<RectTransform>().localScale;
        exit.GetComponent<Canvas>().renderMode = RenderMode.WorldSpace;
        exit.transform.localScale = sampleWorldSpace.transform.localScale;

        controls.GetComponent<RectTransform>().anchoredPosition = sampleWorldSpace.GetComponent<RectTransform>().anchoredPosition;
        controls.GetComponent<RectTransform>().anchorMin = sampleWorldSpace.GetComponent<RectTransform>().anchorMin;
        controls.GetComponent<RectTransform>().anchorMax = sampleWorldSpace.GetComponent<RectTransform>().anchorMax;
        controls.GetComponent<RectTransform>().sizeDelta = sampleWorldSpace.GetComponent<RectTransform>().sizeDelta;
        controls.GetComponent<RectTransform>().localScale = sampleWorldSpace.GetComponent<RectTransform>().localScale;
        controls.GetComponent<Canvas>().renderMode = RenderMode.WorldSpace;
        controls.transform.localScale = sampleWorldSpace.transform.localScale;

        // Every section is put at the same point, half a unit along the camera's forward
        // direction, and given the camera's rotation, so the panels overlap and face the way the
        // camera looks. For example, a camera at (0, 1.6, 0) looking along +z places each panel at
        // (0, 1.6, 0.5).
        var playerCam = GameObject.Find("Player").GetComponent<Player>().playerCam.transform;
        settings.transform.position = playerCam.position + 0.5f * playerCam.forward;
        settings.transform.rotation = playerCam.rotation;

        mainMenu.transform.position = playerCam.position + 0.5f * playerCam.forward;
        mainMenu.transform.rotation = playerCam.rotation;

        dataPanels.transform.position = playerCam.position + 0.5f * playerCam.forward;
        dataPanels.transform.rotation = playerCam.rotation;

        fileSystem.transform.position = playerCam.position + 0.5f * playerCam.forward;
        fileSystem.transform.rotation = playerCam.rotation;

        overview.transform.position = playerCam.position + 0.5f * playerCam.forward;
        overview.transform.rotation = playerCam.rotation;

        search.transform.position = playerCam.position + 0.5f * playerCam.forward;
        search.transform.rotation = playerCam.rotation;

        exit.transform.position = playerCam.position + 0.5f * playerCam.forward;
        exit.transform.rotation = playerCam.rotation;

        controls.transform.position = playerCam.position + 0.5f * playerCam.forward;
        controls.transform.rotation = playerCam.rotation;

        // Shows the expand buttons so the sections can be brought back to overlay mode.
        ToggleBtns(false); //Since Panel is Shrink, the Set of Expand Buttons are active
    }

    /// <summary>
    /// Changes only this panel's render mode; no position is set and the view buttons are not
    /// toggled.
    /// </summary>
    public void ExpandPanelUI(GameObject panel)
    {
        panel.GetComponent<Canvas>().renderMode = RenderMode.ScreenSpaceOverlay;
    }

    //Need to call this when a panel is expand (So that The other Panels can access the buttons in view)
    public void ShrinkPanelUI(GameObject panel) 
    {
        // Unlike ShrinkPanel, the mode is switched before the sample values are copied, and the
        // scale is taken from the same sampleWorldSpace object, so one panel ends up with the same
        // layout the bulk shrink gives each section.
        panel.GetComponent<Canvas>().renderMode = RenderMode.WorldSpace;
        panel.transform.localScale = sampleWorldSpace.transform.localScale;
        panel.GetComponent<RectTransform>().anchoredPosition = sampleWorldSpace.GetComponent<RectTransform>().anchoredPosition;
        panel.GetComponent<RectTransform>().anchorMin = sampleWorldSpace.GetComponent<RectTransform>().anchorMin;
        panel.GetComponent<RectTransform>().anchorMax = sampleWorldSpace.GetComponent<RectTransform>().anchorMax;
        panel.GetComponent<RectTransform>().sizeDelta = sampleWorldSpace.GetComponent<RectTransform>().sizeDelta;
        panel.GetComponent<RectTransform>().localScale = sampleWorldSpace.GetComponent<RectTransform>().localScale;

        // Uses the same camera offset and rotation as ShrinkPanel, so a single shrunk panel
        // appears where the bulk shrink would have put it.
        var playerCam = GameObject.Find("Player").GetComponent<Player>().playerCam.transform;
        panel.transform.position = playerCam.position + 0.5f * playerCam.forward;
        panel.transform.rotation = playerCam.rotation;
    }
}
