/*
 * Handles clicks on list entries in the genome selection menus. Each Set method reads the clicked
 * entry's label, stores it in the shared GB_ManageModelData selection, and then clears and refills
 * the matching panel under the right-hand content container. Panels are found by child index
 * through menuIndex, so the container's child order must match that map. SetAnnotation also
 * updates the enable, re-enable and disable buttons and picks the swatch colour for the colour
 * menu from GenomeManager state. Awake must run before any click handler, because it caches the
 * data component and the container.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GB_ButtonManager : MonoBehaviour
{
    string rightBoard;
    GameObject rightBoardContainer;

    /// <summary>
    /// Maps each panel to its child index under the container; species is child 0 and annotation is
    /// child 5.
    /// </summary>
    Dictionary<string, int> menuIndex;

    GB_ManageModelData data;
    SoundManager soundManager;

    /// <summary>
    /// Fields are set in the constructor, so rightBoard is ready when Awake looks it up by name.
    /// </summary>
    public GB_ButtonManager()
    {
        rightBoard = "Right (Content)";
        menuIndex = new Dictionary<string, int>() { { "species", 0 }, { "genomeSet", 1 }, { "cellType", 2 }, { "modelSet", 3 }, { "chromosome", 4 }, { "annotation", 5 } };
    }

    void Awake()
    {
        data = GameObject.Find("FileSystemData").GetComponent<GB_ManageModelData>();
        rightBoardContainer = GameObject.Find(rightBoard);
    }

    public void PlaySound(int clip_id)
    {
        // The SoundManager is looked up on every call, so a MainMenu object must exist whenever a
        // sound plays.
        soundManager = GameObject.Find("MainMenu").GetComponent<SoundManager>();
        soundManager.play_sound(clip_id);
    }

    public void SetSpecies()
    {
        GB_FileSystemSpecies r = rightBoardContainer.transform.GetChild(menuIndex["species"]).GetComponent<GB_FileSystemSpecies>();
        // The clicked entry's label is the Text on the second child of this object's first child;
        // each list-entry handler below reads it through the same path.
        string item = transform.GetChild(0).GetChild(1).GetComponent<Text>().text;
        // The data is updated before the panel is cleared and refilled, and the data's SetSpecies
        // also clears every lower selection.
        data.SetSpecies(item);
        r.ClearScrollContent();
        r.InitializeScrollContent();
    }

    public void SetGenomeSet()
    {
        GB_FileSystemGenomeSet r = rightBoardContainer.transform.GetChild(menuIndex["genomeSet"]).GetComponent<GB_FileSystemGenomeSet>();
        string item = transform.GetChild(0).GetChild(1).GetComponent<Text>().text;
        data.SetGenomeSet(item);
        r.ClearScrollContent();
        r.InitializeScrollContent();
    }

    public void SetCellType()
    {
        GB_FileSystemCellType r = rightBoardContainer.transform.GetChild(menuIndex["cellType"]).GetComponent<GB_FileSystemCellType>();
        string item = transform.GetChild(0).GetChild(1).GetComponent<Text>().text;
        data.SetCellType(item);
        r.ClearScrollContent();
        r.InitializeScrollContent();
    }

    public void SetModelSet()
    {
        GB_FileSystemModelSet r = rightBoardContainer.transform.GetChild(menuIndex["modelSet"]).GetComponent<GB_FileSystemModelSet>();
        string item = transform.GetChild(0).GetChild(1).GetComponent<Text>().text;
        data.SetModelSet(item);
        r.ClearScrollContent();
        r.InitializeScrollContent();
    }

    public void SetChromosome()
    {
        GB_FileSystemChromosome r = rightBoardContainer.transform.GetChild(menuIndex["chromosome"]).GetComponent<GB_FileSystemChromosome>();

        // ignore the click while a genome is still loading
        if (GenomeManager.Instance.LoadingManager.IsLoading())
        {
            return;
        }

        string item = transform.GetChild(0).GetChild(1).GetComponent<Text>().text;
        data.SetChromosome(item);
        r.ClearScrollContent();
        r.InitializeScrollContent();
    }
    public void SetCurrentModel()
    {
        // Only forwards to the data and reads no label, so species through chromosome must already
        // be chosen.
        data.SetCurrentModel();
    }

    public void SetAnnotation()
    {
        GV_FileSystemAnnotation r = rightBoardContainer.transform.GetChild(menuIndex["annotation"]).GetComponent<GV_FileSystemAnnotation>();

        string item = transform.GetChild(0).GetChild(1).GetComponent<Text>().text;

        data.SetAnnotation(item);
        // The name must be stored first, because SetCurrentAnnotationItem looks the item up by
        // currentAnnotation.
        data.SetCurrentAnnotationItem();

        r.ClearScrollContent();
        r.InitializeScrollContent();

        GenomeManager.Instance.GV_FileSystemAnnotation.ToggleBottomAnnotaitonMenu(true);

        // Refreshes which of the enable, re-enable and disable buttons is shown for the newly
        // chosen annotation file.
        SetAnnotationAdvanceButtons();

        
        string enabledModel = GenomeManager.Instance.enabledModel;
        // Key for colours stored per annotation file and model; for example, file "genes.bed" with
        // enabled model "m1" gives "genes.bed+m1".
        string combineKey = GenomeManager.Instance.GB_ManageModelData.currentAnnotationItem.file + "+" + enabledModel;
        print("combineKey ::: " + combineKey);

        Color defaultColor = GenomeManager.Instance.GV_FileSystemAnnotation.GV_AnnotationColorMenu.defaultColor;
        Color annotationButtonColor = transform.GetChild(0).GetChild(0).GetComponent<Image>().color;

        // Starting swatch colour, picked by this entry's position among its siblings; it is kept
        // when the annotation has never been enabled.
        Color swatchColor = GenomeManager.Instance.AnnotationVisuals.GetColorByID(transform.GetSiblingIndex());

        GenomeManager.Instance.AnnotationVisuals.UpdateAnnotationFolder();


        string annotationKey = GenomeManager.Instance.modelDataManager.currentAnnotationItem.file;
        string annotationKeyAttached2Model = GenomeManager.Instance.GV_FileSystemAnnotation.GetCurrentAnnotationKey4();

        bool isAnnotationFileEnabled = GenomeManager.Instance.GV_FileSystemAnnotation.IsAnnotationFileEnabled(annotationKey);
        bool isAnnotationFileEverEnabled = GenomeManager.Instance.GV_FileSystemAnnotation.IsAnnotationFileEverEnabled(annotationKeyAttached2Model);



        // A currently enabled annotation takes the colour already shown on the button image, and
        // one enabled earlier takes the colour stored under combineKey; otherwise the index colour
        // stays.
        if (isAnnotationFileEnabled)
        {
            print("GB_ButtonManager : Annotation has been activated before 111");
            swatchColor = annotationButtonColor;
        }
        else if (isAnnotationFileEverEnabled)
        {
            print("GB_ButtonManager : Annotation has been activated before 222");

            print("annotationKey_tmp : " + annotationKeyAttached2Model);
            print("annotationKey_tmp : " + combineKey);

            swatchColor = GenomeManager.Instance.AnnotationVisuals.GetColor(combineKey);
        }
        else
        {

            print("GB_ButtonManager : Annotation has never been activated before 333" + " :: " + transform.GetSiblingIndex());

        }

        GenomeManager.Instance.GV_FileSystemAnnotation.GV_AnnotationColorMenu.SetCurrentAnnotationButtonSwatchColor(swatchColor);
    }

    /// <summary>
    /// Treats the entry as active when its button image colour differs from the colour menu's
    /// default; the static Equals compares the two Color values component by component.
    /// </summary>
    bool IsAnnotationActive()
    {
        Color annotationButtonColor = transform.GetChild(0).GetChild(0).GetComponent<Image>().color;
        Color defaultColor = GenomeManager.Instance.GV_FileSystemAnnotation.GV_AnnotationColorMenu.defaultColor;

        if (!Equals(annotationButtonColor, defaultColor))
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Shows one of three button layouts for the current annotation file: enabled shows only
    /// disable, enabled earlier shows re-enable and disable, and never enabled shows only enable.
    /// The enabled check comes first, so it wins when both flags are true.
    /// </summary>
    public void SetAnnotationAdvanceButtons()
    {
        string annotationKey = GenomeManager.Instance.modelDataManager.currentAnnotationItem.file;

        bool isAnnotationFileEnabled = GenomeManager.Instance.GV_FileSystemAnnotation.IsAnnotationFileEnabled(annotationKey);
        bool isAnnotationFileEverEnabled = GenomeManager.Instance.GV_FileSystemAnnotation.IsAnnotationFileEverEnabled(annotationKey);


        if (isAnnotationFileEnabled == true)
        {
            GenomeManager.Instance.GV_FileSystemAnnotation.reenableAnnotation_btn.SetActive(false);
            GenomeManager.Instance.GV_FileSystemAnnotation.enableAnnotation_btn.SetActive(false);
            GenomeManager.Instance.GV_FileSystemAnnotation.disableAnnotation_btn.SetActive(true);

            print("ENABLE - ENABLE BUTTON");
        }

        else if (isAnnotationFileEverEnabled == true)
        {
            GenomeManager.Instance.GV_FileSystemAnnotation.reenableAnnotation_btn.SetActive(true);
            GenomeManager.Instance.GV_FileSystemAnnotation.enableAnnotation_btn.SetActive(false);
            GenomeManager.Instance.GV_FileSystemAnnotation.disableAnnotation_btn.SetActive(true);

            print("ENABLE - REENABLE ENABLED");
        }

        else
        {
            GenomeManager.Instance.GV_FileSystemAnnotation.reenableAnnotation_btn.SetActive(false);
            GenomeManager.Instance.GV_FileSystemAnnotation.enableAnnotation_btn.SetActive(true);
            GenomeManager.Instance.GV_FileSystemAnnotation.disableAnnotation_btn.SetActive(false);

            print("ENABLE - DISABLE BUTTON");
        }
    }

}
