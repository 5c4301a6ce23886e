/*
 * Keeps the search menu in step with the current model selection. Each time the object is enabled,
 * it copies species, genome set, model set and chromosome from the model data manager into labels.
 * Once genome setup is complete, it also enables the second panel's button and swaps panel 5 for
 * panel 1 if panel 5 is showing. EnablePanel switches to one panel by index.
 */
using UnityEngine;
using UnityEngine.UI;
using static GV_SettingsManager;

public class SearchManager : MonoBehaviour
{
    private string _Species = "Human";
    private string _GenomeSet = "GRCh37hg19";
    private string _ModelSet = "Models1";
    private string _Chromosome = "1";

    public GameObject[] searchPanels;
    public GameObject[] searchPanelsBtns;
    public GameObject[] searchPanelsDisabledBtns;

    public Text species_txt;
    public Text genomeSet_txt; 
    public Text modelSet_txt;
    public Text chromosome_txt;

    GB_ManageModelData data;

    [Range(1, 100)]
    [Tooltip("Ratio of units in data to world space")]
    public float WorldScale = 1;

    public void Start()
    {
        // Overrides the inspector value with the renderer's scale.
        WorldScale = GenomeManager.Instance.render.WorldScale;
    }
    void Update()
    {

    }


    private void OnEnable()
    {
        // Must run before InitializeValuesDebug, which only displays the fields this call fills.
        GetActiveSection1();
        InitializeValuesDebug();

        //check if the first step was done to enable the 3D model search panel 
        if (GenomeManager.Instance.modelDataManager.GenomeSetupComplete())
        { 
            // Indexes 5 and 1 require searchPanels to hold at least six entries.
            if(searchPanels[5].activeSelf == true)
            { 
                searchPanels[5].SetActive(false);
                searchPanels[1].SetActive(true);
            }
        }
    }

    void GetActiveSection1()
    {
        data = GenomeManager.Instance.modelDataManager;

        _Species = data.currentSpecies;
        _GenomeSet = data.currentGenomeSet;
        _ModelSet = data.currentModelSet;
        _Chromosome = data.currentChromosome;
        print("chromosome[" + _Chromosome + "]");
        // The enabled button and its disabled placeholder are always set opposite, so exactly one
        // of them is visible.
        if (GenomeManager.Instance.modelDataManager.GenomeSetupComplete())
        {
            searchPanelsBtns[1].SetActive(true);
            searchPanelsDisabledBtns[0].SetActive(false);
        }
        else
        {
            searchPanelsBtns[1].SetActive(false);
            searchPanelsDisabledBtns[0].SetActive(true);
        }
    }

    void InitializeValuesDebug()
    {
        species_txt.text = _Species;
        genomeSet_txt.text = _GenomeSet;
        modelSet_txt.text = _ModelSet;
        // A null or empty chromosome shows "-" instead of a bare "Chromosome ".
        if (!string.IsNullOrEmpty(_Chromosome))
            chromosome_txt.text = "Chromosome " + _Chromosome;
        else
            chromosome_txt.text = "-";
    }

    public void EnablePanel(int section)
    {
        // All panels are hidden first so only the chosen one stays active; section must be a valid
        // index in both searchPanels and searchPanelsBtns.
        DisableAllPanels();
        searchPanels[section].SetActive(true);
        DisableAllPanelButtons();
        searchPanelsBtns[section].GetComponent<Button>().Select();
    }

    public void DisableAllPanels()
    {
        for (int i = 0; i < searchPanels.Length; i++)
        {
            searchPanels[i].SetActive(false);
        }
    }

    public void DisableAllPanelButtons()
    {
        for (int i = 0; i < searchPanelsBtns.Length; i++)
        {
        }
    }
}
