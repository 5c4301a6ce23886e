/*
 * Toggles the main menu from the M key or either controller menu button, placing it half a unit in
 * front of the player camera each time it opens. In screen mode a separate restore button is shown
 * while the menu is hidden.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GV_MainMenu : MonoBehaviour
{
    [Header("TODO Merge Canvases of Menu Systems")]
    public GameObject[] VRObjs;
    public GameObject MainMenu;

    public GameObject MaximizeMainMenu_screenBtn;

    void Start()
    {

    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.M))
        {
            StartCoroutine(OpenMenu());
        }

        if(Input.GetButtonDown("MenuL"))
        {
            StartCoroutine(OpenMenu());
        }
        if (Input.GetButtonDown("MenuR"))
        {
            StartCoroutine(OpenMenu());
        }
    }

    public void MinimizeMenu()
    {
        MainMenu.SetActive(false);

        if (GenomeManager.Instance.Player.GetModeType() == "Screen")
        {
            MaximizeMainMenu_screenBtn.SetActive(true);
        }
    }
    public void MaximizeMenu()
    {
        MainMenu.SetActive(true);

        if (GenomeManager.Instance.Player.GetModeType() == "Screen")
        {
            MaximizeMainMenu_screenBtn.SetActive(false);
        }
    }
    public void OpenMenuInitial()
    {
        StartCoroutine(OpenMenu(1.0f));
    }

    /// <summary>
    /// After the delay, opens the menu if it is inactive and otherwise minimises it;
    /// OpenMenuInitial uses the delay to wait one second first.
    /// </summary>
    public IEnumerator OpenMenu(float delay = 0.0f)
    {
        yield return new WaitForSeconds(delay);

        if (!MainMenu.activeSelf)
        {
            // Repositioning happens before activation so the menu appears at the camera's current
            // pose.
            UpdateMenuPosition();
            MaximizeMenu();

            if (GenomeManager.Instance.DebugManager != null) GenomeManager.Instance.DebugManager.DebugText("Enable Main Menu - MaximizeMenu()");
        } else
        {
            MinimizeMenu();
            if (GenomeManager.Instance.DebugManager != null) GenomeManager.Instance.DebugManager.DebugText("Enable Main Menu - MinimizeMenu()");
        }

        yield return null;
    }

    private void UpdateMenuPosition()
    {
        GameObject playerCam = GenomeManager.Instance.Player.playerCam;

        // The menu copies the camera's rotation, so it faces the same way as the camera.
        MainMenu.transform.position = playerCam.transform.position + 0.5f * playerCam.transform.forward;
        MainMenu.transform.rotation = playerCam.transform.rotation;
    }
}
