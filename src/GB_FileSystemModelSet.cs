/*
 * Each time this object is enabled, it refills a scrolling list with the model sets from the
 * shared GB_ManageModelData, but only once a cell type has been chosen. OnEnable clears the old
 * rows and shows panelEnabled or panelDisabled depending on whether the GenomeManager's model data
 * holds a cell type. It then builds one row per model set, unsorted, and writes the count into
 * info. The row matching currentModelSet is highlighted, and the model set tab button stays
 * highlighted until OnDisable.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GB_FileSystemModelSet : MonoBehaviour
{
    public GB_ManageModelData data;
    public GameObject scrollContent;
    public GameObject modelSetPrefab;
    public Text title;
    public Text info;
    public GameObject modelSetButton;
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

        title.text = "Genome Selection / Model Set";
        // Clearing first prevents duplicate rows on repeated enabling. Destroyed rows stay until
        // the end of the frame.
        ClearScrollContent();
        EnableCorrectPanel();
        // Only null counts as no cell type. The list is built only after one has been chosen.
        if (data.currentCellType == null)
        {
            info.text = "No Cell Type has been selected";
        }
        else
        {
            InitializeScrollContent();
            // The count needs the species, genome set and cell type, and is queried apart from
            // GetModelSets.
            info.text = data.GetNumberOfModelSets(data.currentSpecies, data.currentGenomeSet, data.currentCellType) + " Model Sets available";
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
        // The list is used in the order it is returned, with no sorting.
        List<string> names = data.GetModelSets();
        foreach (string modelSet in names)
        {
            GameObject currentItem = Instantiate(modelSetPrefab, new Vector3(0, 0, 0.3f), Quaternion.identity, scrollContent.transform);
            // The Instantiate position is overridden so every row starts at its parent's origin.
            currentItem.transform.localPosition = new Vector3(0, 0, 0);

            // set to correct ModelSet name
            currentItem.transform.GetChild(0).GetChild(1).GetComponent<Text>().text = modelSet;

            // show correctly selected ModelSet if existing
            if (data.currentModelSet != null && data.currentModelSet.Equals(modelSet))
            {
                // An earlier model set choice is highlighted again when the panel reopens.
                ChangeScrollItemColor(currentItem);
            }

        }

    }

    public void ClearScrollContent()
    {
        // Because Destroy is deferred, childCount stays constant and every child is visited.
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
            // Disabling the Animator keeps it from driving the button, so the colours set below
            // remain.
            modelSetButton.GetComponent<Animator>().enabled = false;
            modelSetButton.transform.GetChild(0).GetComponent<Text>().color = new Color(0, 0.69f, 1f);
            modelSetButton.transform.GetComponent<Image>().color = new Color(0.87f, 0.95f, 0.99f);

        }
        else
        {
            modelSetButton.GetComponent<Animator>().enabled = true;
            modelSetButton.transform.GetChild(0).GetComponent<Text>().color = new Color(0.31f, 0.31f, 0.31f);
            modelSetButton.transform.GetComponent<Image>().color = new Color(1f, 1f, 1f);

            // Workaround for Unity bug
            modelSetButton.SetActive(false);
            modelSetButton.SetActive(true);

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
        // The inner image is made visible only on the highlighted row.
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
        // Exactly one of panelEnabled and panelDisabled is active afterwards.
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
        string cellType = GenomeManager.Instance.GB_ManageModelData.currentCellType;
        // Null and empty both mean no cell type has been chosen.
        if (cellType == null || cellType == "")
        {
            return false;
        }
        return true;
    }
}
