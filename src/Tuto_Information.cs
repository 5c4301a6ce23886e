/*
 * Opens the app's documentation, model, gene and annotation folders, all under Resources inside
 * Application.dataPath, by passing their paths to Application.OpenURL.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Diagnostics;



using System.Net.Sockets;


public class Tuto_Information : MonoBehaviour
{
    public Text annotationFolderText;
    public Text modelFolderText;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    /// <summary>
    /// Application.dataPath is the Assets folder in the editor and the player's data folder in
    /// builds, so these paths differ by platform.
    /// </summary>
    public static string GetDocumentationPath() { return Application.dataPath + "/Resources/Documentation"; }
    public static string GetModelsPath() { return Application.dataPath + "/Resources/Models"; }
    public static string GetGenePath() { return Application.dataPath + "/Resources/Genes"; }
    public static string GetAnnotationsPath() { return Application.dataPath + "/Resources/Annotations"; }

    public void openModelPath()
    {
        Application.OpenURL(GetModelsPath());
    }
    
    public void openAnnotationPath()
    {
        Application.OpenURL(GetAnnotationsPath());
    }

    public void openDocumentationPath()
    {
        Application.OpenURL(GetDocumentationPath());
    }

    public void openGenePath()
    {
        Application.OpenURL(GetGenePath());
    }

}
