/*
 * Each time this object is enabled, it refills a scrolling list with the chromosomes from the
 * shared GB_ManageModelData, but only once a model set has been chosen. OnEnable clears the old
 * rows and shows panelEnabled or panelDisabled depending on whether the GenomeManager's model data
 * holds a model set. It then builds the rows and writes the count into info. Numbered chromosomes
 * come first in numeric order, followed by all other names. Rows matching currentChromosome are
 * highlighted, and the chromosome tab button stays highlighted until OnDisable.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GB_FileSystemChromosome : MonoBehaviour
{
    public GB_ManageModelData data;
    public GameObject scrollContent;
    public GameObject chromosomePrefab;
    public Text title;
    public Text info;
    public GameObject chromosomeButton;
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

        title.text = "Genome Selection / Chromosome";
        // Clearing first keeps repeated enabling from duplicating rows. The destroyed rows linger
        // until the end of the frame.
        ClearScrollContent();
        EnableCorrectPanel();
        // Only null counts as unselected here. Rows are built only after a model set choice
        // exists.
        if (data.currentModelSet == null)
        {
            info.text = "No Model Set has been selected";
        }
        else
        {
            InitializeScrollContent();
            // The count needs the whole selection path (species, genome set, cell type and model
            // set), and it is queried separately from GetChromosomes.
            info.text = data.GetNumberOfChromosomes(data.currentSpecies, data.currentGenomeSet, data.currentCellType, data.currentModelSet) + " Chromosomes available";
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
        // The names are split so that integer names can be ordered by value, while names such as
        // letters keep a separate group that follows them.
        List<string> numberedNames = new List<string>();
        List<string> specialNames = new List<string>();
        foreach (string s in data.GetChromosomes())
        {
            int n;
            // int.TryParse also accepts a sign or surrounding whitespace, so names like "-1" or "
            // 7" land in the numbered group.
            if (int.TryParse(s, out n))
            {
                numberedNames.Add(s);
            }
            else
            {
                specialNames.Add(s);
            }
        }
        // Numbers are compared by value rather than as text: "10", "2", "1" sorts to "1", "2",
        // "10", where a string sort would give "1", "10", "2". int.Parse cannot fail here because
        // only names that passed TryParse are in this list.
        numberedNames.Sort((a, b) => int.Parse(a).CompareTo(int.Parse(b)));

        foreach (string chromosomeNumber in numberedNames)
        {
            GameObject currentItem = Instantiate(chromosomePrefab, new Vector3(0, 0, 0.3f), Quaternion.identity, scrollContent.transform);
            // The Instantiate position is overridden so every row starts at its parent's origin.
            currentItem.transform.localPosition = new Vector3(0, 0, 0);

            // set to correct Chromosome name
            currentItem.transform.GetChild(0).GetChild(1).GetComponent<Text>().text = chromosomeNumber;

            // show correctly selected Chromosome if existing
            if (data.currentChromosome != null && data.currentChromosome.Equals(chromosomeNumber))
            {
                ChangeScrollItemColor(currentItem);
            }

        }
        // Non-numeric names are added after all numbered rows, unsorted, in the order
        // GetChromosomes returned them. For example, "X" then "Y" stays as "X", "Y".
        foreach (string s in specialNames)
        {
            GameObject currentItem = Instantiate(chromosomePrefab, new Vector3(0, 0, 0.3f), Quaternion.identity, scrollContent.transform);
            currentItem.transform.localPosition = new Vector3(0, 0, 0);

            // set to correct Chromosome name
            currentItem.transform.GetChild(0).GetChild(1).GetComponent<Text>().text = s;

            // show correctly selected Chromosome if existing
            if (data.currentChromosome != null && data.currentChromosome.Equals(s))
            {
                // A previously chosen non-numeric chromosome is highlighted the same way as a
                // numbered one.
                ChangeScrollItemColor(currentItem);
            }

        }

    }

    public void ClearScrollContent()
    {
        // Destroy is deferred, so childCount stays fixed during the loop and every child is
        // visited.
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
        // 0 applies the highlighted look; any other value restores the normal look.
        if (id == 0)
        {
            // Disabling the Animator stops it from driving the button, so the fixed colours below
            // persist.
            chromosomeButton.GetComponent<Animator>().enabled = false;
            chromosomeButton.transform.GetChild(0).GetComponent<Text>().color = new Color(0, 0.69f, 1f);
            chromosomeButton.transform.GetComponent<Image>().color = new Color(0.87f, 0.95f, 0.99f);

        }
        else
        {
            chromosomeButton.GetComponent<Animator>().enabled = true;
            chromosomeButton.transform.GetChild(0).GetComponent<Text>().color = new Color(0.31f, 0.31f, 0.31f);
            chromosomeButton.transform.GetComponent<Image>().color = new Color(1f, 1f, 1f);

            // Workaround for Unity bug
            chromosomeButton.SetActive(false);
            chromosomeButton.SetActive(true);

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
        // This relies on the prefab layout: child 0 has an Image at child 0 with an Image child,
        // and a Text at child 1.
        GameObject firstItem = scrollItem.transform.GetChild(0).GetChild(0).gameObject;
        GameObject secondItem = scrollItem.transform.GetChild(0).GetChild(0).GetChild(0).gameObject;
        // The inner image is enabled only on the highlighted row.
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
        // Exactly one of panelEnabled and panelDisabled ends up active.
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
        string modelSet = GenomeManager.Instance.GB_ManageModelData.currentModelSet;
        // Both null and empty mean no model set has been chosen.
        if (modelSet == null || modelSet == "")
        {
            return false;
        }
        return true;
    }
}
