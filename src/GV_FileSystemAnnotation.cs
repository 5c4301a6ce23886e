/*
 * Drives the annotation list panel. Each time the panel object is enabled it marks its side tab as
 * selected and empties the scroll list. Once a chromosome is chosen, it then creates one item per
 * annotation from data, highlighting the current annotation and any annotation that has a stored
 * colour for the enabled model and is not in disabled. The annotations, annotationColors and
 * disabled collections share one key form: the annotation name followed directly by
 * GenomeManager.Instance.enabledModel. The GenomeManager singleton and data must be set before
 * OnEnable runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

//Manages file system annotation panel UI and control button tabs

// key : annotation, model
// @disabled : annotation, model that toggled off
public class GV_FileSystemAnnotation : MonoBehaviour
{

    /// <summary>
    /// Maps each annotation-plus-model key to its scroll item. InitializeScrollContent overwrites
    /// the entries for the enabled model on every rebuild, and changeEnabledAnnotationColor reads
    /// them back.
    /// </summary>
    [Header("Database Section")]
    public Dictionary<string, GameObject> annotations = new Dictionary<string, GameObject>();
    /// <summary>
    /// Holds the chosen colour per annotation-plus-model key. An entry that is not also in disabled
    /// makes InitializeScrollContent paint the item in that colour.
    /// </summary>
    public Dictionary<string, Color> annotationColors = new Dictionary<string, Color>();
    /// <summary>
    /// Holds keys as strings compared by string equality, so a key must match exactly, model suffix
    /// included.
    /// </summary>
    public ArrayList disabled = new ArrayList();


    /// <summary>
    /// SetTabColor rewrites this tab's Animator, Image and the Text on its first child.
    /// </summary>
    [Header("Tab Reference")]
    [SerializeField]
    public GameObject annotationButton; // Left hand file system tab (flips colors when tab selected)

    /// <summary>
    /// Supplies the annotation names and the currentAnnotation used by the list and by
    /// GetSelectedAnnotationKey_1, while GetCurrentAnnotationKey1 reads
    /// GenomeManager.Instance.GB_ManageModelData instead.
    /// </summary>
    [Header("Managers")]
    public GB_ManageModelData data;
	
	[HeaderAttribute("UI Reference")]
    public Text title;
    public Text info;

    /// <summary>
    /// OnEnable hides this container and shows it again only when currentActiveButtons ends above
    /// zero.
    /// </summary>
    [Header("Advance Button Section")]
    public GameObject advancedButtonsContainer;
    public GameObject enableAnnotation_btn;
    public GameObject reenableAnnotation_btn;
    public GameObject disableAnnotation_btn;

    [Header("Color Menu Reference")]
    public GV_AnnotationColorMenu GV_AnnotationColorMenu;
    public GameObject ColorMenuSwatch;



    [Header("Design Reference")]

    //Design References
    public GameObject scrollContent;
    /// <summary>
    /// Each list entry is cloned from this prefab. It must have an Animator on child 0, a button
    /// Image at child 0/0 whose first child is a dot Image, and the label Text at child 0/1.
    /// </summary>
    public GameObject annotationPrefab;

    /// <summary>
    /// EnableCorrectPanel activates panelEnabled when a chromosome is set and panelDisabled
    /// otherwise.
    /// </summary>
    public GameObject panelEnabled;
    public GameObject panelDisabled;
	
    //Buttons
    public List<GameObject> annotationButtons;



    //Current Annotation Active Buttons
    public int currentActiveButtons = 0; 

    //Start is called before the first frame update
    void Start()
    {
    }

    //Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Concatenates with no separator, e.g. "genes.bed" and "modelA" give "genes.bedmodelA", the
    /// same as GetCurrentAnnotationKey1.
    /// </summary>
    public string GetCurrentAnnotationKeyModelCombo()
    {
        return GenomeManager.Instance.GB_ManageModelData.currentAnnotation + GenomeManager.Instance.enabledModel;
    }

    private void OnDisable()
    {
        SetTabColor(1);
    }

    //Executes whenever Annotation Panel is opened
    public void OnEnable()
    {
        SetTabColor(0);
        
        // Reset before the rebuild, which sets it again; only whether it ends above zero is used.
        currentActiveButtons = 0;

        title.text = "Genome Selection / Annotation";
        // Emptied on every open so items are rebuilt for the current data and model instead of
        // stacking up.
        ClearScrollContent();
        ToggleBottomAnnotaitonMenu(false);


        EnableCorrectPanel();

        // Without a chromosome the list stays empty and info keeps its previous text.
        if (sectionOnePassed())
        {
            InitializeScrollContent();
            info.text = data.GetNumberOfAnnotations() + " Annotations available";

			// One item can count twice in InitializeScrollContent, so this is a count of
			// highlights, not of items.
			if(currentActiveButtons > 0)
                {
                    ToggleBottomAnnotaitonMenu(true);
                }
            
            SetColorMenuSwatch();
        }

    }

    private void EnableCorrectPanel()
    {
        if (sectionOnePassed())
        {
            panelEnabled.SetActive(true);
            panelDisabled.SetActive(false);
        }
        else
        {
            panelEnabled.SetActive(false);
            panelDisabled.SetActive(true);
        }
    }
    /// <summary>
    /// A null or empty currentChromosome counts as not passed; any other name counts as passed.
    /// </summary>
    private bool sectionOnePassed() // Whether Section One Chromosome has been passed
    {

        string currentChromosome = GenomeManager.Instance.GB_ManageModelData.currentChromosome;
        if (currentChromosome == null || currentChromosome == "")
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    /// <summary>
    /// An id of 0 gives the selected look, and any other value the unselected look. The Animator is
    /// switched off before the colours are set by hand.
    /// </summary>
    private void SetTabColor(int id)
    {
        if (id == 0)
        {
            annotationButton.GetComponent<Animator>().enabled = false;
            annotationButton.transform.GetChild(0).GetComponent<Text>().color = new Color(0f / 255, 176 / 255f, 256 / 255, 1);
            annotationButton.transform.GetComponent<Image>().color = new Color(222 / 255f, 242 / 255f, 252 / 255f, 1);
        }

        else
        {
            annotationButton.GetComponent<Animator>().enabled = true;
            annotationButton.transform.GetChild(0).GetComponent<Text>().color = new Color(79 / 255f, 79 / 255f, 79 / 255f, 1);
            annotationButton.transform.GetComponent<Image>().color = new Color(1, 1, 1, 1);

            // Switching the object off and on runs its disable and enable cycle again with the
            // Animator back on.
            annotationButton.SetActive(false);
            annotationButton.SetActive(true);

        }
    }

    public void ToggleBottomAnnotaitonMenu(bool b)
    {
        advancedButtonsContainer.SetActive(b);
    }

    //                                  Scroll Item Functionality                             
    public void ClearScrollContent()
    {
        // Destroy takes effect only at the end of the frame, so childCount stays fixed during the
        // loop and every index stays valid.
        annotationButtons.Clear();
        for (int i = 0; i < scrollContent.transform.childCount; i++)
        {
            GameObject.Destroy(scrollContent.transform.GetChild(i).gameObject);
        }
    }
    /// <summary>
    /// Expects ClearScrollContent to have run first; otherwise new items follow the old ones and
    /// annotationButtons keeps both.
    /// </summary>
    public void InitializeScrollContent()
    {
        currentActiveButtons = 0;
        // For each annotationKey
        foreach (string annotationKey in data.GetAnnotations())
        {
            // The world position passed here is replaced by the zero local position set on the
            // next line.
            GameObject scrollItem = GameObject.Instantiate(annotationPrefab, new Vector3(0, 0, .3f), Quaternion.identity, scrollContent.transform);
            scrollItem.transform.localPosition = new Vector3(0, 0, 0);
            scrollItem.transform.GetChild(0).GetChild(1).GetComponent<Text>().text = annotationKey;
            annotationButtons.Add(scrollItem);
            scrollItem.name = annotationKey;

            if (data.currentAnnotation != null && data.currentAnnotation.Equals(annotationKey))
            {
                ChangeScrollItemColor(scrollItem);
                currentActiveButtons++;
            }
            // if previously enabled
            string annoKeyMod = annotationKey + GenomeManager.Instance.enabledModel;
            // A stored, non-disabled colour repaints over the blue highlight and counts again. So
            // a current annotation with a stored colour adds 2 to currentActiveButtons.
            if (annotationColors.ContainsKey(annoKeyMod) && !disabled.Contains(annoKeyMod))
            {
                ChangeScrollItemColor(scrollItem, annotationColors[annoKeyMod]);
                currentActiveButtons++;
            }
            // The indexer replaces an entry from an earlier build for this model, where Add would
            // throw on the duplicate key.
            annotations[annoKeyMod] = scrollItem;
        }
    }

    public void SetColorMenuSwatch()
    {
        // mainColor is never changed here, so the button swatch colour and the logged value are
        // always black.
        Color mainColor = Color.black;
		string annotationModelKey = GetCurrentAnnotationKey4();
		
        // The colours of this list are stored under the annotation's name and the model; one not
        // yet drawn on this model has none, and the swatch stays as it is.
        if (!annotationColors.TryGetValue(annotationModelKey, out Color swatch)) return;
        GenomeManager.Instance.GV_FileSystemAnnotation.GV_AnnotationColorMenu.UpdateColorSwatch(swatch);
        GenomeManager.Instance.GV_FileSystemAnnotation.GV_AnnotationColorMenu.SetCurrentAnnotationButtonSwatchColor(mainColor);

        print("SET COLOR " + mainColor);
        if (GenomeManager.Instance.DebugManager != null) GenomeManager.Instance.DebugManager.DebugText(this.name + ".SetColorMenuSwatch() : " + mainColor, true);

    }
    /// <summary>
    /// Takes the swatch from AnnotationVisuals under its GetCurrentKey key instead of from
    /// annotationColors, and also sends black as the button colour.
    /// </summary>
    public void SetColorMenuSwatch2()
    {
        Color mainColor = Color.black;
        string combineKey = GetCurrentAnnotationKey3();
        print("combineKey " + combineKey);
        Color swatch = GenomeManager.Instance.AnnotationVisuals.GetColorByKey(combineKey);
        GenomeManager.Instance.GV_FileSystemAnnotation.GV_AnnotationColorMenu.UpdateColorSwatch(swatch);
        GenomeManager.Instance.GV_FileSystemAnnotation.GV_AnnotationColorMenu.SetCurrentAnnotationButtonSwatchColor(mainColor);

        print("SET COLOR " + mainColor);
        if (GenomeManager.Instance.DebugManager != null) GenomeManager.Instance.DebugManager.DebugText(this.name + ".SetColorMenuSwatch() : " + mainColor, true);

    }

    /// <summary>
    /// Disables the Animator on child 0, shows the dot, and paints the button and label blue with a
    /// pale dot.
    /// </summary>
    private void ChangeScrollItemColor(GameObject scrollItem)
    {
        scrollItem.transform.GetChild(0).gameObject.GetComponent<Animator>().enabled = false;
        GameObject button = scrollItem.transform.GetChild(0).GetChild(0).gameObject;
        GameObject dot = scrollItem.transform.GetChild(0).GetChild(0).GetChild(0).gameObject;
        dot.active = true;
        GameObject annotationText = scrollItem.transform.GetChild(0).GetChild(1).gameObject;

        button.GetComponent<Image>().color = new Color(0f / 255, 176 / 255f, 256 / 255, 1);
        dot.GetComponent<Image>().color = new Color(230 / 255f, 250 / 255f, 256 / 255, 1);
        annotationText.GetComponent<Text>().color = new Color(0f / 255, 176 / 255f, 256 / 255, 1);
    }

    /// <summary>
    /// Works like the overload above but paints the button and label in c and leaves the dot's
    /// colour unchanged.
    /// </summary>
    private void ChangeScrollItemColor(GameObject scrollItem, Color c)
    {
        scrollItem.transform.GetChild(0).gameObject.GetComponent<Animator>().enabled = false;
        GameObject button = scrollItem.transform.GetChild(0).GetChild(0).gameObject;
        GameObject dot = scrollItem.transform.GetChild(0).GetChild(0).GetChild(0).gameObject;
        dot.active = true;
        GameObject annotationText = scrollItem.transform.GetChild(0).GetChild(1).gameObject;

        button.GetComponent<Image>().color = c;
        annotationText.GetComponent<Text>().color = c;
    }

    /// <summary>
    /// Stores the colour for the key, replacing any earlier one, and repaints the item. Throws if
    /// the list has not been built for this model.
    /// </summary>
    public void changeEnabledAnnotationColor(string x, Color c)
    {
        Debug.Log("X: " + x);
        Debug.Log("changeEnabledAnnotationColor");
        // x is the bare annotation name; for example, x "genes.bed" with model "modelA" gives
        // "genes.bedmodelA".
        string enabledAnnoKey = x + GenomeManager.Instance.enabledModel;

        // The colour is stored before the lookup below, so it is kept even if that lookup throws,
        // and the next InitializeScrollContent applies it.
        annotationColors[enabledAnnoKey] = c;


        GameObject scrollItem = annotations[enabledAnnoKey];

        scrollItem.transform.GetChild(0).gameObject.GetComponent<Animator>().enabled = false;
        GameObject button = scrollItem.transform.GetChild(0).GetChild(0).gameObject;
        GameObject dot = scrollItem.transform.GetChild(0).GetChild(0).GetChild(0).gameObject;
        dot.active = true;
        GameObject annotationText = scrollItem.transform.GetChild(0).GetChild(1).gameObject;

        button.GetComponent<Image>().color = c;
        annotationText.GetComponent<Text>().color = c;
    }

    /// <summary>
    /// Puts "+" between file and model, unlike the keys in annotationColors. loadAnno gets the file
    /// from modelDataManager, while the returned key reads the file from GB_ManageModelData.
    /// </summary>
    private string GetCurrentAnnotationModelKey2() // For searching the lookup table
    {
        string model = GenomeManager.Instance.enabledModel;
        string annotation = GenomeManager.Instance.modelDataManager.currentAnnotationItem.file;
        GenomeManager.Instance.AnnotationVisuals.loadAnno(annotation, model);
        return GenomeManager.Instance.GB_ManageModelData.currentAnnotationItem.file + "+" + model;
    }

    /// <summary>
    /// Uses the first item whose Animator is not active and enabled, which is the case after the
    /// paint methods run, as the source of the button swatch colour. The swatch itself comes from
    /// AnnotationVisuals under the "+" key. With no such item, nothing is sent and black is logged.
    /// </summary>
    public void SetColorMenuSwatch3()
    {
        Color mainColor = Color.black;
        for (int i = 0; i < annotationButtons.Count; i++)
        {

            if (annotationButtons[i].transform.GetChild(0).gameObject.GetComponent<Animator>().isActiveAndEnabled == false)
            {
                mainColor = annotationButtons[i].transform.GetChild(0).GetChild(0).gameObject.GetComponent<Image>().color;
                string combineKey = GetCurrentAnnotationModelKey2();
                Color swatch = GenomeManager.Instance.AnnotationVisuals.GetColorByKey(combineKey);
                GenomeManager.Instance.GV_FileSystemAnnotation.GV_AnnotationColorMenu.UpdateColorSwatch(swatch);
                GenomeManager.Instance.GV_FileSystemAnnotation.GV_AnnotationColorMenu.SetCurrentAnnotationButtonSwatchColor(mainColor);

                print("SET COLOR " + mainColor);
                break;
            }
        }
        if (GenomeManager.Instance.DebugManager != null) GenomeManager.Instance.DebugManager.DebugText(this.name + ".SetColorMenuSwatch() : " + mainColor, true);

    }
	/// <summary>
	/// Key1, Key4 and GetCurrentAnnotationKeyModelCombo build the same name-plus-model string; Key4
	/// reads it from data. Key2 is the name alone, and Key3 comes from AnnotationVisuals.
	/// </summary>
	public string GetCurrentAnnotationKey1()
    {
        return GenomeManager.Instance.GB_ManageModelData.currentAnnotation + GenomeManager.Instance.enabledModel;
	}
    public string GetCurrentAnnotationKey2()
    {
        return GenomeManager.Instance.GB_ManageModelData.currentAnnotation;

    }
    public string GetCurrentAnnotationKey3()
    {
        return GenomeManager.Instance.AnnotationVisuals.GetCurrentKey();
    }
	public string GetCurrentAnnotationKey4()
	{
		return GetSelectedAnnotationKey_1();
	}

    /// <summary>
    /// Requires an exact match in AnnotationVisuals.enabledAnnotations and prints the name on every
    /// call.
    /// </summary>
    public bool IsAnnotationFileEnabled(string filename)
    {
        print("IsAnnotationFileEnabled " + filename);
        if (GenomeManager.Instance.AnnotationVisuals.enabledAnnotations.Contains(filename))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns true exactly when key is in disabled; IsAnnotationFileEnabledNow and
    /// IsAnnotationFileEverEnabled have the same body.
    /// </summary>
    public bool IsAnnotationFileEnabledEver(string key)
    {
        if (disabled.Contains(key))
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public bool IsAnnotationFileEnabledNow(string key)
    {
        if (disabled.Contains(key))
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public bool IsAnnotationFileEverEnabled(string key)
    {
        if (disabled.Contains(key))
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Reads data rather than the singleton's GB_ManageModelData and prints the key on each call.
    /// </summary>
    string GetSelectedAnnotationKey_1() // For searching the lookup table
	{
		string annotationModelKey = data.currentAnnotation + GenomeManager.Instance.enabledModel;
		print("annotationModelKey " + annotationModelKey);
		return annotationModelKey;
	}
	
	public void GetSelectedAnnotationKey_1_test()
	{
		print("GetSelectedAnnotationKey_1_test :: " + GetSelectedAnnotationKey_1());
	}
	
	/// <summary>
	/// Lists every enabled annotation, reports whether the fixed path below is among them, then
	/// prints key forms 1 to 3.
	/// </summary>
	public void GetCurrentAnnotationKey_Test(){
		
		string annotationModelKey = "/Volumes/Workspace/PROJECT - 3DGV (Refactored)/3DGV - Refactored/Assets/Resources/Genome Database/Human/GRCh38/Cells/GM06990/Annotations/CpGIslandsUcsc.bed";
		foreach (string a in GenomeManager.Instance.AnnotationVisuals.enabledAnnotations)
		{
			print("IsAnnotationFileEnabledTest() - K " + a);
		
		}
		
		
		if (GenomeManager.Instance.AnnotationVisuals.enabledAnnotations.Contains(annotationModelKey))
        {
            print("IsAnnotationFileEnabledTest() - TRUE " + annotationModelKey);    
        }
        else
		{
			print("IsAnnotationFileEnabledTest() - FALSE " + annotationModelKey);
		}
		print("IsAnnotationFileEnabledTest() - 1 " + GetCurrentAnnotationKey1());
		print("IsAnnotationFileEnabledTest() - 2 " + GetCurrentAnnotationKey2());
		print("IsAnnotationFileEnabledTest() - 3 " + GetCurrentAnnotationKey3());
	}
	
	public void GetCurrentAnnotationKey1_test()
	{
		print("IsAnnotationFileEnabledTest() - 1 " + GetCurrentAnnotationKey1());
	}
	public void GetCurrentAnnotationKey2_test()
	{
		print("IsAnnotationFileEnabledTest() - 2 " + GetCurrentAnnotationKey2());
	}
	public void GetCurrentAnnotationKey3_test()
	{
		print("IsAnnotationFileEnabledTest() - 3 " + GetCurrentAnnotationKey3());
	}
	
	/// <summary>
	/// Does the same listing and fixed-path check as GetCurrentAnnotationKey_Test, without printing
	/// the keys.
	/// </summary>
	public void IsAnnotationFileEnabledTest(){
		string annotationModelKey = "/Volumes/Workspace/PROJECT - 3DGV (Refactored)/3DGV - Refactored/Assets/Resources/Genome Database/Human/GRCh38/Cells/GM06990/Annotations/CpGIslandsUcsc.bed";
		foreach (string a in GenomeManager.Instance.AnnotationVisuals.enabledAnnotations)
		{
			print("IsAnnotationFileEnabledTest() - K " + a);
		
		}
		
		
		if (GenomeManager.Instance.AnnotationVisuals.enabledAnnotations.Contains(annotationModelKey))
        {
            print("IsAnnotationFileEnabledTest() - TRUE " + annotationModelKey);    
        }
        else
		{
			print("IsAnnotationFileEnabledTest() - FALSE " + annotationModelKey);
		}
	}
}
