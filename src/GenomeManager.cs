using System.Collections.Generic;
using UnityEngine;
using GenomeBrowser;

// Genome Manager - Main Manager to control whole scene
// singleton - only one instance of the manager is used by all other classes
public class GenomeManager : MonoBehaviour
{   
    
    //Reference to player scripts
    [Space(10, order = 0)]
    [Header("Genome Manager - Main Manager to control whole scene", order = 1)]
    
    [Header("Player", order = 3)]
    [Space(40, order = 2)]
    public Player Player;
    public GV_PlayerPointer GV_PlayerPointer;
    
    [Header("Main Managers")]
    //Reference to gameplay variable scripts
    public GV_RenderSystem render; // Reference to the Render variable script
    public GV_ModelVisuals ModelVisuals; // Reference to the Model visual setting (recent update:2020.0131)
    public GV_GeneVisuals GeneVisuals; // Reference to the Gene visual setting (recent update:2020.0131)
    public GV_AnnotationVIsuals AnnotationVisuals; // Reference to the Annotation visual setting (recent update:2020.0131)
    public GV_FileSystemAnnotation GV_FileSystemAnnotation; // Reference to the annotation file system manager - handles annotation data
    public GV_SettingsManager GV_SettingsManager;

    //Reference to Space/Menu scripts

    [Header("Modules")]
    public GV_DisplayGenes GV_DisplayGenes;
    public GB_ArrowsContainer GB_ArrowsContainer;
    public GV_Database database; // somehow responsible for accessing the model database files including checking if a model exist or no 
    public GB_ManageModelData modelDataManager; // manages the data model which consists of lots of dictionaries and list since file system starts with ordering and sorting data
    public GB_OpenFileSystem openFileSystem; // somehow responsible for opening the file sytem
    public Transform models;
    public GV_Model enabledModelClass;
    public string enabledModel;
    public List<string> enabledAnnotations;

    //Current Inform
    public GameObject currentModelObj;
    public GB_ManageModelData GB_ManageModelData;

    public GV_DataPanelManager GV_DataPanelManager;

    //Visual Assets
    public Material hoverMaterial;

    //MainMenu
    public GV_MainMenu GV_MainMenu;
    
    //Use this to access database utils
    [Header("Database")]
    public string DatabasePath = "/Resources/Genome Database";

    // Reference to UI sections for settings purpose. (recent work)
    [Header("UI Menu Sections / Settings")]
    public GameObject Section_MainMenu;
    public GameObject Section_Overview;
    public GameObject Section_DataPanels;
    public GameObject Section_Settings;
    public GameObject Section_FileSystem;
    public GameObject Section_Search;
    public GameObject Section_Exit;
    public GameObject Section_Controls;

    public bool menuOpenAuto = true;//open on start?

    //Visual Debug
    [Header("Debug Manager")]
    public GenomeBrowser.DebugManager DebugManager; // Optional to utilize the Debug Manager class

    //To Handle Sound Effects
    public SoundManager SoundManager; // For Sound Effects

    public LoadingManager LoadingManager; //For changing scenes

    // Prefix to Singletons
    private static GenomeManager s_instance;
    /// <summary>
    /// This is null until Awake runs, so other scripts must not read it in their own Awake.
    /// </summary>
    public static GenomeManager Instance
    {
        get
        {
            return s_instance;
            
        }
    }
    void Awake()
    {
        // A second manager never replaces the first, but it is not destroyed either.
        if(s_instance == null) // if the singleton instance is null then assign the s_instance as this game object (this)
        {
            s_instance = this;
        }

    }
    void Start()
    {
        if(menuOpenAuto){
            if (DebugManager != null) GenomeManager.Instance.DebugManager.DebugText("Enable Main Menu", true);
            this.GV_MainMenu.OpenMenuInitial();
        }
        //Helper
        this.GV_SettingsManager.Initialize();
    }

    //Database Manager
    public List<string> GetAnnotationsOfModel()
    {
        // Returns null when no model database is loaded, so callers must check before iterating.
        if (GB_ManageModelData.modelDatabase != null)
        {
            return GB_ManageModelData.GetAnnotations();
        }

        return null;
    }

    Vector3 GetCenterPosition()
    {
        return new Vector3(0, 0, 0);
    }

    //Set This game object to the center of the scene
    //Player Function
    void MoveToCenterPosition()
    {


        Vector3 position = GetCenterPosition();
        Instance.Player.transform.position = position;
    }
}
