using UnityEngine;

using UnityEngine.UI;
using UnityEngine.SceneManagement;

using System;
using System.IO;
using System.Diagnostics;

/// <summary>
/// Full-size view of one screenshot, with a button that reveals the screenshot folder in the
/// operating system's file browser.
/// </summary>
public class ScreenshotSystem_ViewSingle : MonoBehaviour
{
    [Header("References")]
    public ScreenshotSystem ScreenshotSystem;
    public Image image;
    public Text file;

    [Header("Details")]
    public string filepath;
    public string screenshot_folder;

    private void Start()
    {
        screenshot_folder = ScreenshotSystem.screenshot_folder;
    }

    /// <summary>
    /// Takes a bare file name. The folder is read again here because this can be called before this
    /// component's Start.
    /// </summary>
    public void SetImage(string filename)
    {
        screenshot_folder = ScreenshotSystem.screenshot_folder;
        filepath = screenshot_folder + filename;

        //Reference image file
        var bytes = System.IO.File.ReadAllBytes(filepath);

        //Create new image
        Texture2D texture = new Texture2D(Screen.width, Screen.height);

        //Load the player selected image
        texture.LoadImage(bytes);


        //Create Loaded Screenshot into UI Sprite
        Sprite newSprite = Sprite.Create(texture, new Rect(0.0f, 0.0f, texture.width, texture.height), new Vector2(0.5f, 0.5f));

        //Free the previous screenshot's texture and sprite: the engine keeps them until destroyed
        if (image.sprite != null)
        {
            Destroy(image.sprite.texture);
            Destroy(image.sprite);
        }
        image.GetComponent<Image>().sprite = newSprite;

        file.text = filename;
    }

    public void OpenImagesFolder()
    {
        OpenInFileBrowser(screenshot_folder);
    }

    /// <summary>
    /// Tries both browsers. The one missing on the current OS throws Win32Exception, which is
    /// caught and ignored, so only the matching browser opens.
    /// </summary>
    public static void OpenInFileBrowser(string path)
    {
        OpenInWinFileBrowser(path);
        OpenInMacFileBrowser(path);
    }

    public static void OpenInMacFileBrowser(string path)
    {
        bool openInsidesOfFolder = false;
        // try mac
        string macPath = path.Replace("\\", "/"); // mac finder doesn't like backward slashes

        if (Directory.Exists(macPath)) // if path requested is a folder, automatically open insides of that folder
        {
            openInsidesOfFolder = true;
        }
        // Quoting keeps a path with spaces as a single argument to "open".
        if (!macPath.StartsWith("\""))
        {
            macPath = "\"" + macPath;
        }
        if (!macPath.EndsWith("\""))
        {
            macPath = macPath + "\"";
        }

        // For a folder, "open" opens it directly. For a file, "-R" reveals the file in Finder.
        string arguments = (openInsidesOfFolder ? "" : "-R ") + macPath;

        try
        {
            Process.Start("open", arguments);
        }
        catch (System.ComponentModel.Win32Exception e)
        {
            // tried to open mac finder in windows
            // just silently skip error
            // we currently have no platform define for the current OS we are in, so we resort to this
            e.HelpLink = ""; // do anything with this variable to silence warning about not using it
        }
    }

    public static void OpenInWinFileBrowser(string path)
    {
        bool openInsidesOfFolder = false;
        // try windows
        string winPath = path.Replace("/", "\\"); // windows explorer doesn't like forward slashes

        if (Directory.Exists(winPath)) // if path requested is a folder, automatically open insides of that folder
        {
            openInsidesOfFolder = true;
        }

        try
        {
            // "/root," opens a folder as the root. "/select," opens the containing folder with the
            // file highlighted.
            Process.Start("explorer.exe", (openInsidesOfFolder ? "/root," : "/select,") + winPath);
        }
        catch (System.ComponentModel.Win32Exception e)
        {
            // tried to open win explorer in mac
            // just silently skip error
            // we currently have no platform define for the current OS we are in, so we resort to this
            e.HelpLink = ""; // do anything with this variable to silence warning about not using it
        }
    }
}
