/*
 * Each time this object is enabled, it refills a scrolling list with the genome sets from the
 * shared GB_ManageModelData, but only once a species has been chosen. OnEnable clears the old rows
 * and shows panelEnabled or panelDisabled depending on whether the GenomeManager's model data
 * holds a species. It then builds one row per genome set, in the order GetGenomeSets returns, and
 * writes the count into info. The row matching currentGenomeSet is highlighted, and the genome set
 * tab button stays highlighted until OnDisable.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GB_FileSystemGenomeSet : MonoBehaviour
{
    public GB_ManageModelData data;
    public GameObject scrollContent;
    public GameObject genomeSetPrefab;
    public Text title;
    public Text info;
    public GameObject genomeSetButton;
    public GameObject panelEnabled;
    public GameObject panelDisabled;

    void Start()
    {
    }

    void Update()
    {
    }

    private void OnEnable()
    {

        title.text = "Genome Selection / Genome Set";
        // Clearing first stops repeated enabling from stacking rows. Destroyed rows remain until
        // the frame ends.
        ClearScrollContent();
        EnableCorrectPanel();

        // Only null counts as no species. Rows and count appear only after a species is picked.
        if (data.currentSpecies == null)
        {
            info.text = "No Species has been selected";
        }
        else
        {
            InitializeScrollContent();
            // The count is looked up for the current species independently of the list built
            // above.
            info.text = data.GetNumberOfGenomeSets(data.currentSpecies) + " Genome Sets available";
        }
        ChangeButtonColor(0);
    }
    private void OnDisable()
    {
        ChangeButtonColor(1);
    }

    /// <summary>
    /// initializes all scroll items
    /// </summary>
    public void InitializeScrollContent()
    {
        // This list is not sorted, so rows keep the order the data source provides.
        List<string> names = data.GetGenomeSets();
        foreach (string genomeSetName in names)
        {
            GameObject currentItem = Instantiate(genomeSetPrefab, new Vector3(0, 0, 0.3f), Quaternion.identity, scrollContent.transform);
            // The position given to Instantiate is overridden so every row starts at its parent's
            // origin.
            currentItem.transform.localPosition = new Vector3(0, 0, 0);

            // set to correct GenomeSet name
            currentItem.transform.GetChild(0).GetChild(1).GetComponent<Text>().text = genomeSetName;

            // show correctly selected GenomeSet if existing
            if (data.currentGenomeSet != null && data.currentGenomeSet.Equals(genomeSetName))
            {
                // A genome set chosen earlier is shown highlighted again when the panel reopens.
                ChangeScrollItemColor(currentItem);
            }

        }

    }

    public void ClearScrollContent()
    {
        // Destroy is deferred, so childCount does not change inside the loop and the index walk
        // reaches every child.
        for (int i = 0; i < scrollContent.transform.childCount; i++)
        {
            Destroy(scrollContent.transform.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// change color of the clicked item based on clicked/unclicked
    /// </summary>
    /// <param name="id">0 == click</param>
    private void ChangeButtonColor(int id)
    {
        // 0 means highlighted; any other value restores the normal look.
        if (id == 0)
        {
            // The Animator is switched off so it stops driving the button and the colours below
            // stay visible.
            genomeSetButton.GetComponent<Animator>().enabled = false;
            genomeSetButton.transform.GetChild(0).GetComponent<Text>().color = new Color(0, 0.69f, 1f);
            genomeSetButton.transform.GetComponent<Image>().color = new Color(0.87f, 0.95f, 0.99f);

        }
        else
        {
            genomeSetButton.GetComponent<Animator>().enabled = true;
            genomeSetButton.transform.GetChild(0).GetComponent<Text>().color = new Color(0.31f, 0.31f, 0.31f);
            genomeSetButton.transform.GetComponent<Image>().color = new Color(1f, 1f, 1f);

            // Workaround for Unity bug
            genomeSetButton.SetActive(false);
            genomeSetButton.SetActive(true);

        }
    }

    /// <summary>
    /// change clicked scroll item color to clicked
    /// </summary>
    /// <param name="scrollItem"></param>
    private void ChangeScrollItemColor(GameObject scrollItem)
    {
        // change first element (images) to dark blue
        scrollItem.transform.GetChild(0).gameObject.GetComponent<Animator>().enabled = false;
        // The row prefab must have child 0 containing an Image at child 0 (with its own Image
        // child) and a Text at child 1.
        GameObject firstItem = scrollItem.transform.GetChild(0).GetChild(0).gameObject;
        GameObject secondItem = scrollItem.transform.GetChild(0).GetChild(0).GetChild(0).gameObject;
        // The inner image is turned on only for the highlighted row.
        secondItem.active = true;
        GameObject thirdItem = scrollItem.transform.GetChild(0).GetChild(1).gameObject;
        firstItem.GetComponent<Image>().color = new Color(0, 0.69f, 1, 1f);
        secondItem.GetComponent<Image>().color = new Color(0.9f, 0.98f, 1, 1f);
        thirdItem.GetComponent<Text>().color = new Color(0, 0.69f, 1, 1f);

    }

    /// <summary>
    /// enable correct panel
    /// </summary>
    private void EnableCorrectPanel()
    {
        // Afterwards exactly one of the two panels is active.
        if (sectionPassed())
        {
            print("Active Panel");
            panelEnabled.SetActive(true);
            panelDisabled.SetActive(false);
        }
        else
        {
            print("Inactive Panel");
            panelEnabled.SetActive(false);
            panelDisabled.SetActive(true);
        }
    }

    /// <summary>
    /// check if section has already been passed
    /// </summary>
    /// <returns></returns>
    private bool sectionPassed()
    {
        string species = GenomeManager.Instance.GB_ManageModelData.currentSpecies;
        // Null and empty both count as no species chosen.
        if (species == null || species == "")
        {
            return false;
        }
        return true;
    }
}
