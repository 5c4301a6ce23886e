/*
 * One entry in the screenshot list: it holds a file name and shows it as a label and a sprite. On
 * LoadImage it passes the name to the single-image viewer and shows that viewer. Both folder paths
 * are copied from the object named "Screenshot [System]".
 */
using UnityEngine;

using UnityEngine.UI;
using System;
using System.IO;

public class ScreenshotSystem_Thumbnail : MonoBehaviour
{
    //Reference Objects
    [Header("Reference Objects")]
    public GameObject fullScreenImage_prefab;
    public Text text;
    public Image image;
    public ScreenshotSystem ScreenshotSystem;

    [Header("Reference Values")]
    public string file;
    public string filepath;
    public string screenshot_folder;
    public string screenshot_folder_resource;


    private void Start()
    {
        ScreenshotSystem = GameObject.Find("Screenshot [System]").GetComponent<ScreenshotSystem>();
        screenshot_folder = ScreenshotSystem.screenshot_folder;
        screenshot_folder_resource = ScreenshotSystem.screenshot_folder_resource;
    }

    private void Update()
    {
    }

    public void LoadImage()
    {
        GameObject ScreenshotSystemModel = GameObject.Find("Screenshot [System]");
        // Passes the bare file name; the viewer prepends its folder.
        ScreenshotSystemModel.GetComponent<ScreenshotSystem>().ScreenshotContainer.GetComponent<ScreenshotSystem_ViewSingle>().SetImage(filepath);
        ScreenshotSystemModel.GetComponent<ScreenshotSystem>().ScreenshotContainer.SetActive(true);
    }

    public void SetFilepath(string txt)
    {
        // Called by ViewAll with the same bare name as SetName.
        filepath = txt;
    }

    public void SetName(string txt)
    {
        file = txt;
        text.text = txt;
    }

    public void SetImage(string filename)
    {
        // Repeats the lookups from Start because ViewAll calls this right after Instantiate,
        // before this component's Start has run.
        ScreenshotSystem = GameObject.Find("Screenshot [System]").GetComponent<ScreenshotSystem>();
        screenshot_folder = ScreenshotSystem.screenshot_folder;
        screenshot_folder_resource = ScreenshotSystem.screenshot_folder_resource;



        // The name must contain a dot; the extension is removed because Resources.Load takes paths
        // without one.
        string filename_pure = filename.Substring(0, filename.LastIndexOf('.'));
        // This Resources sprite is replaced a few lines below by one built from the file's bytes.
        Sprite loadedSprite = Resources.Load<Sprite>(screenshot_folder_resource + filename_pure);

        image.GetComponent<Image>().sprite = loadedSprite;


        //Reference image file
        var bytes = System.IO.File.ReadAllBytes(screenshot_folder + filename);

        //Create new image
        Texture2D texture = new Texture2D(Screen.width, Screen.height);

        //Load the player selected image
        texture.LoadImage(bytes);


        //Create Loaded Screenshot into UI Sprite
        Sprite newSprite = Sprite.Create(texture, new Rect(0.0f, 0.0f, texture.width, texture.height), new Vector2(0.5f, 0.5f));

        // LoadImage resizes the texture to the file's size, so the sprite rect takes the texture's
        // size rather than the current screen size.
        image.GetComponent<Image>().sprite = newSprite;
    }

}
