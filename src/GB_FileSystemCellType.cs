/*
 * Each time this object is enabled, it refills a scrolling list with the cell types from the
 * shared GB_ManageModelData, but only once a genome set has been chosen. OnEnable clears the old
 * rows and shows panelEnabled or panelDisabled depending on whether the GenomeManager's model data
 * holds a genome set. It then builds one row per cell type and writes their count into info. Rows
 * whose name equals currentCellType are drawn highlighted. The cell type tab button stays
 * highlighted while this object is active and returns to its normal look in OnDisable.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GB_FileSystemCellType : MonoBehaviour
{
    public GB_ManageModelData data;
    public GameObject scrollContent;
    public GameObject cellTypePrefab;
    public Text title;
    public Text info;
    public GameObject cellTypeButton;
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

        title.text = "Genome Selection / Cell Type";
        // Old rows are cleared first so that enabling the object again does not stack duplicates.
        // Destroy only takes effect at the end of the frame, so the old rows still sit beside the
        // new ones until then.
        ClearScrollContent();
        EnableCorrectPanel();
        // Only null counts as no selection here. The list and count are built only after a genome
        // set has been picked.
        if (data.currentGenomeSet == null)
        {
            info.text = "No Genome Set has been selected";
        }
        else
        {
            InitializeScrollContent();
            // The count comes from its own query, keyed by species and genome set, not from the
            // length of the list built above.
            info.text = data.GetNumberOfCellTypes(data.currentSpecies, data.currentGenomeSet) + " Cell Types available";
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
        List<string> names = data.GetCellTypes();
        // The names are sorted in place, so rows appear in alphabetical order rather than the
        // order GetCellTypes returns.
        names.Sort();
        foreach (string cellType in names)
        {
            GameObject currentItem = Instantiate(cellTypePrefab, new Vector3(0, 0, 0.3f), Quaternion.identity, scrollContent.transform);
            // The spawn position passed to Instantiate is overridden here, so every row starts at
            // its parent's origin.
            currentItem.transform.localPosition = new Vector3(0, 0, 0);

            // set to correct CellType name
            currentItem.transform.GetChild(0).GetChild(1).GetComponent<Text>().text = cellType;
            print("--"+ cellType);
            // show correctly selected CellType if existing
            if (data.currentCellType != null && data.currentCellType.Equals(cellType))
            {
                // Every row whose name exactly equals the stored cell type is highlighted, so a
                // previous choice is visible again when the panel reopens.
                ChangeScrollItemColor(currentItem);
            }

        }

    }

    public void ClearScrollContent()
    {
        // Because Destroy is deferred, childCount does not shrink during the loop and the index
        // walk reaches every child.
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
        Color darkBlue = new Color(0f, 0.69f, 1f);
        Color lightBlue = new Color(0.87f, 0.95f, 0.99f);
        Color grey = new Color(0.31f, 0.31f, 0.31f);
        Color white = new Color(1f, 1f, 1f);

        // 0 applies the highlighted look; any other value restores the normal one.
        if (id == 0)
        {
            print("111");
            // The Animator is switched off so it no longer drives the button's appearance and the
            // fixed colours set below stay visible.
            cellTypeButton.GetComponent<Animator>().enabled = false;
            cellTypeButton.transform.GetChild(0).GetComponent<Text>().color = darkBlue;
            cellTypeButton.transform.GetComponent<Image>().color = lightBlue;

        }
        else
        {
            print("000");
            cellTypeButton.GetComponent<Animator>().enabled = true;
            cellTypeButton.transform.GetChild(0).GetComponent<Text>().color = grey;
            cellTypeButton.transform.GetComponent<Image>().color = white;

            // Workaround for Unity bug
            cellTypeButton.SetActive(false);
            cellTypeButton.SetActive(true);

        }
    }

    /// <summary>
    /// change clicked scroll item color to clicked
    /// </summary>
    /// <param name="scrollItem"></param>
    private void ChangeScrollItemColor(GameObject scrollItem)
    {
        print("ChangeScrollItemColor");
        // change first element (images) to dark blue
        scrollItem.transform.GetChild(0).gameObject.GetComponent<Animator>().enabled = false;
        // The row prefab must have this layout: child 0 has an Image at child 0 with its own Image
        // child, and a Text at child 1.
        GameObject firstItem = scrollItem.transform.GetChild(0).GetChild(0).gameObject;
        GameObject secondItem = scrollItem.transform.GetChild(0).GetChild(0).GetChild(0).gameObject;
        // The inner image is turned on only for the highlighted row, giving it a light background.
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
        // Exactly one of the two panels is active afterwards.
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
        string genomeSet = GenomeManager.Instance.GB_ManageModelData.currentGenomeSet;
        // Both null and empty count as no genome set chosen yet.
        if (genomeSet == null || genomeSet == "")
        {
            return false;
        }
        return true;
    }
}
