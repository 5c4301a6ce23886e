/*
 * Keeps the gene panel in step with the gene tab. On enable it sets the title, gives the tab its
 * selected colours and shows panelEnabled only when a chromosome is chosen. On disable it restores
 * the tab's unselected look.
 */
using UnityEngine;
using UnityEngine.UI;

//Manages file system gene panel UI

public class GV_FileSystemGene : MonoBehaviour
{

    public GB_ManageModelData data;

    public Text title;

    public GameObject geneButton;

    public GameObject panelEnabled;
    public GameObject panelDisabled;

    //Start is called before the first frame update
    void Start()
    {
    }

    //Update is called once per frame
    void Update()
    {

    }

    //Executes whenever file system gene tab is selected
    private void OnEnable()
    {
        title.text = "Genome Selection / Gene";
        ChangeButtonColor(0);
        EnableCorrectPanel();
    }

    private void EnableCorrectPanel()
    {
        // Reads the chromosome from the object named FileSystemData on each call, not from the
        // data field, so the scene needs that object with a GB_ManageModelData. A null or empty
        // name selects panelDisabled.
        string currentChromosome = GameObject.Find("FileSystemData").GetComponent<GB_ManageModelData>().currentChromosome;
        Debug.Log("Chromosome--" + currentChromosome + "--");
        if (currentChromosome == null || currentChromosome == "")
        {
            Debug.Log("Inactive Panel");
            panelEnabled.SetActive(false);
            panelDisabled.SetActive(true);
        }
        else
        {
            Debug.Log("Active Panel");
            panelEnabled.SetActive(true);
            panelDisabled.SetActive(false);
        }
    }

    //Executes when file system gene tab disabled
    private void OnDisable()
    {
        ChangeButtonColor(1);
    }

    /// <summary>
    /// An id of 0 disables the Animator and sets the selected colours. Any other id restores grey
    /// and white, re-enables the Animator and toggles the object off and on.
    /// </summary>
    private void ChangeButtonColor(int id)
    {
        if (id == 0)
        {
            geneButton.GetComponent<Animator>().enabled = false;
            geneButton.transform.GetChild(0).GetComponent<Text>().color = new Color(0f / 255, 176 / 255f, 256 / 255, 1);
            geneButton.transform.GetComponent<Image>().color = new Color(222 / 255f, 242 / 255f, 252 / 255f, 1);
        }

        else
        {
            geneButton.GetComponent<Animator>().enabled = true;
            geneButton.transform.GetChild(0).GetComponent<Text>().color = new Color(79 / 255f, 79 / 255f, 79 / 255f, 1);
            geneButton.transform.GetComponent<Image>().color = new Color(1, 1, 1, 1);

            geneButton.SetActive(false);
            geneButton.SetActive(true);

        }
    }
}
