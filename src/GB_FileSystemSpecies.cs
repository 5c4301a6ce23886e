/*
 * Each time this object is enabled, it refills a scrolling list with every species from the shared
 * GB_ManageModelData and writes their count into info. Unlike the later selection steps, this list
 * has no prerequisite and no enabled or disabled panel, so it is always built. The row matching
 * currentSpecies is highlighted, and the species tab button stays highlighted until OnDisable.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GB_FileSystemSpecies : MonoBehaviour
{
    public GB_ManageModelData data;
    public GameObject scrollContent;
    public GameObject speciesPrefab;
    public Text title;
    public Text info;
    public GameObject speciesButton;

    void Start()
    {
    }

    void Update()
    {
    }

    private void OnEnable()
    {

        title.text = "Genome Selection / Species";
        // Clearing first keeps repeated enabling from duplicating rows. Destroyed rows linger
        // until the frame ends.
        ClearScrollContent();
        InitializeScrollContent();
        // The count comes from a separate query, not from the length of the list built above.
        info.text = data.GetNumberOfSpecies() + " Species available";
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
        // The rows follow the returned order, with no sorting.
        List<string> names = data.GetSpecies();
        foreach (string species in names)
        {
            GameObject currentItem = Instantiate(speciesPrefab, new Vector3(0, 0, 0.3f), Quaternion.identity, scrollContent.transform);
            // The Instantiate position is overridden so every row starts at its parent's origin.
            currentItem.transform.localPosition = new Vector3(0, 0, 0);

            // set to correct Species name
            currentItem.transform.GetChild(0).GetChild(1).GetComponent<Text>().text = species;

            // show correctly selected Species if existing
            if (data.currentSpecies != null && data.currentSpecies.Equals(species))
            {
                // A species chosen earlier is highlighted again when the panel reopens.
                ChangeScrollItemColor(currentItem);
            }

        }

    }

    public void ClearScrollContent()
    {
        // Destroy is deferred, so childCount stays fixed during the loop and each child is
        // reached.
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
            // The Animator is turned off so the fixed colours below are not overridden.
            speciesButton.GetComponent<Animator>().enabled = false;
            speciesButton.transform.GetChild(0).GetComponent<Text>().color = new Color(0, 0.69f, 1f);
            speciesButton.transform.GetComponent<Image>().color = new Color(0.87f, 0.95f, 0.99f);

        }
        else
        {
            speciesButton.GetComponent<Animator>().enabled = true;
            speciesButton.transform.GetChild(0).GetComponent<Text>().color = new Color(0.31f, 0.31f, 0.31f);
            speciesButton.transform.GetComponent<Image>().color = new Color(1f, 1f, 1f);

            // Workaround for Unity bug
            speciesButton.SetActive(false);
            speciesButton.SetActive(true);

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
        secondItem.active = true;
        GameObject thirdItem = scrollItem.transform.GetChild(0).GetChild(1).gameObject;
        firstItem.GetComponent<Image>().color = new Color(0, 0.69f, 1, 1f);
        secondItem.GetComponent<Image>().color = new Color(0.9f, 0.98f, 1, 1f);
        thirdItem.GetComponent<Text>().color = new Color(0, 0.69f, 1, 1f);

    }
}
