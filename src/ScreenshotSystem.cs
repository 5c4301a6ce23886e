/*
 * Saves screen captures as .jpg files under the project's data folder and manages them. A key
 * press or TakeScreenshot hides the button panel and waits for the frame to finish. It then writes
 * a timestamped file and shows the panel again two frames later. DeleteAllScreenshots removes
 * every listed file and clears the thumbnails held by the viewer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using System;
using System.IO;

public class ScreenshotSystem : MonoBehaviour
{
    [Header("Reference Managers")]
    public GameObject ScreenshotSystemContainer; //Canvas To Take System
    public GameObject ScreenshotsContainer; //Canvas To View Screenshots
    public GameObject ScreenshotContainer;
    public GameObject ScreenshotButtonContainer;

    [Header("Settings")]
    public string screenshot_folder = "/Resources/Screenshots/";
    public string screenshot_folder_resource = "Screenshots/";
    public KeyCode ScreenshotKeycode = KeyCode.F2;

    private void Awake()
    {
        // Runs once in Awake, turning the relative setting into an absolute folder; components
        // that copy screenshot_folder read it after this.
        screenshot_folder = Application.dataPath + screenshot_folder;
    }

    void Start()
    {

    }

    void Update()
    {
        TakeScreenshotKeypress();
    }

    //Taking Screenshot System
    public void TakeScreenshot()
    {
        StartCoroutine(TakeScreenshot_enum());
    }
    public IEnumerator TakeScreenshot_enum()
    {
        //Hide System UI
        ScreenshotButtonContainer.SetActive(false);
        // The panel was hidden before this frame rendered, so waiting for its end keeps the panel
        // out of the captured image.
        yield return new WaitForEndOfFrame();

        string filename = GenerateFilename();
        TakeScreenshotAction(filename);

        yield return null;
        yield return null;

        ScreenshotButtonContainer.SetActive(true);
    }

    //Taking Screenshot With Keypress
    private void TakeScreenshotKeypress()
    {
        if (Input.GetKeyDown(ScreenshotKeycode))
        {
            TakeScreenshot();
        } 
    }

    //Taking the Actual Screenshot Action
    public void TakeScreenshotAction()
    {
        string filename = GenerateFilename();
        TakeScreenshotAction(filename);
    }
    private void TakeScreenshotAction(string filename)
    {
        // The folder is created on demand, so a capture works when no folder exists yet.
        CreateFolderIfNotExist(screenshot_folder);
        ScreenCapture.CaptureScreenshot(screenshot_folder + filename);
    }

    private void CreateFolderIfNotExist(string folder)
    {
        if (!Directory.Exists(folder))
        {
            Directory.CreateDirectory(folder);
        }
    }

    private string GenerateFilename()
    {
        // The text of DateTime.Now depends on the current culture; slashes and colons become
        // dashes and spaces become underscores, so names are unique only to the second.
        return (DateTime.Now + ".jpg").Replace("/", "-").Replace(" ", "_").Replace(":", "-");
    }


    public void DeleteAllScreenshots()
    {
        string extension = "*.jpg";
        List<string> filesInPath = GetFilesInPath(screenshot_folder, extension);

        for (int i = 0; i < filesInPath.Count; i++)
        {
            File.Delete(screenshot_folder + filesInPath[i]);
        }

        ScreenshotsContainer.GetComponent<ScreenshotSystem_ViewAll>().ClearAllThumbnails();
    }

    /// <summary>
    /// Returns bare file names, not full paths, and callers join them with the folder; a missing
    /// folder yields an empty list.
    /// </summary>
    public List<String> GetFilesInPath(string path, string extension)
    {
        List<string> files = new List<string>();

        DirectoryInfo info = new DirectoryInfo(path);
        if (!info.Exists) return files; // no screenshot taken yet

        foreach (var myFile in info.GetFiles(extension))
        {
            // Drops names whose last four characters are "meta".
            if (myFile.Name.Substring(myFile.Name.Length - 4) != "meta")
            {
                files.Add(myFile.Name);
            }
        }

        return files;
    }

    //Controlling Screenshot Menu
    public void ToggleScreenshotMenu()
    {
        if (ScreenshotSystemContainer.activeSelf)
        {
            MinimizeScreenshotMenu();
        }
        else
        {
            MaximizeScreenshotMenu();
        }
    }
    public void MinimizeScreenshotMenu()
    {
        ScreenshotSystemContainer.SetActive(false);
    }
    public void MaximizeScreenshotMenu()
    {
        ScreenshotSystemContainer.SetActive(true);
    }
}
