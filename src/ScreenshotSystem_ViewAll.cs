/*
 * Rebuilds the screenshot thumbnail list each time the object is enabled. Old children are
 * destroyed, the folder is scanned for .jpg files, and one thumbnail prefab is created per file
 * under the container.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class ScreenshotSystem_ViewAll : MonoBehaviour
{
    [Header("Reference Managers")]
    public ScreenshotSystem ScreenshotSystem;
    public GameObject imagesContainer; //Container holding screenshot prefabs

    [Header("Thumbnail Prefab")]
    public GameObject screenshotSaved_prefab;

    void Start()
    {

    }

    void Update()
    {

    }

    private void OnEnable()
    {
        ClearAllThumbnails();

        LoadAllThumbnails();
    }

    public void ClearAllThumbnails()
    {
        foreach (Transform screenshotSaved in imagesContainer.transform)
        {
            // Destroy takes effect at the end of the frame, so the old thumbnails still exist
            // while the new ones are added.
            Destroy(screenshotSaved.gameObject);
        }
    }

    public void LoadAllThumbnails()
    {
        //Find Screenshots In Folder
        string path = ScreenshotSystem.screenshot_folder;
        string extension = "*.jpg";

        List<string> filesfound = ScreenshotSystem.GetFilesInPath(path, extension);

        StartCoroutine(LoadImages_enum(filesfound));
    }

    private IEnumerator LoadImages_enum(List<string> files)
    {
        for (var i = 0; i < files.Count; i++)
        {
            GameObject screenshot = Instantiate(screenshotSaved_prefab, imagesContainer.transform);
            ScreenshotSystem_Thumbnail thumbnail = screenshot.GetComponent<ScreenshotSystem_Thumbnail>();

            // Names run from "Screenshot 1" in folder listing order.
            screenshot.name = "Screenshot " + (i + 1);

            thumbnail.SetName(files[i]);
            thumbnail.SetFilepath(files[i]);
            thumbnail.SetImage(files[i]);
        }

        // The only yield is after the loop, so every thumbnail is created in a single frame.
        yield return null;
    }
}
