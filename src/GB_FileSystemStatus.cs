/*
 * Drives the status panel of the genome selection. Each frame it copies the current selections
 * from GB_ManageModelData into text fields, showing a prompt for any level not yet chosen.
 * OpenMenu swaps the status panel for the file system panel, placed at the same position and
 * rotation, with exactly one submenu visible.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class GB_FileSystemStatus : MonoBehaviour
{
    public GB_ManageModelData data;

    public Text title;
    public Text info;

    public Text speciesText;
    public Text modelSetText;
    public Text genomeSetText;
    public Text cellTypeText;
    public Text chromosomeText;
    public Text annotationText;

    // action menus
    public GameObject statusMenu;
    public GameObject fileSystemMenu;

    // file system menus
    public GameObject speciesMenu;
    public GameObject genomeSetMenu;
    public GameObject cellTypeMenu;
    public GameObject modelSetMenu;
    public GameObject chromosomeMenu;
    public GameObject annotationMenu;
    public GameObject geneMenu;

    // Start is called before the first frame update
    void Start()
    {
    }

    void OnEnable()
    {
        // The header text is reset each time the panel is enabled, so the species count reflects
        // the database at that moment.
        title.text = "Genome Selection";
        info.text = data.GetNumberOfSpecies() + " Species available";
    }

    // Update is called once per frame
    void Update()
    {
        // Each level shows its stored value, or a prompt when the value is null; an empty string
        // is shown as is.
        if (data.currentSpecies != null)
        {
            speciesText.text = data.currentSpecies;
        }
        else
        {
            speciesText.text = "Select a species";
        }

        if (data.currentGenomeSet != null)
        {
            genomeSetText.text = data.currentGenomeSet;
        }
        else
        {
            genomeSetText.text = "Select a genome set";
        }

        if (data.currentCellType != null)
        {
            cellTypeText.text = data.currentCellType;
        }
        else
        {
            cellTypeText.text = "Select a cell type";
        }

        if (data.currentModelSet != null)
        {
            modelSetText.text = data.currentModelSet;
        }
        else
        {
            modelSetText.text = "Select a model set";
        }

        if (data.currentChromosome != null)
        {
            chromosomeText.text = data.currentChromosome;
        }
        else
        {
            chromosomeText.text = "Select a chromosome";
        }

        // Annotations show the global enabledAnnotations list joined by ", " rather than
        // currentAnnotation, and only when a name is selected and that list has entries.
        if (data.currentAnnotation != null && GenomeManager.Instance.enabledAnnotations.Any())
        {
            annotationText.text = string.Join(", ", GenomeManager.Instance.enabledAnnotations);
        }
        else
        {
            annotationText.text = "Select annotation set";
        }
    }

    public void OpenMenu(GameObject go)
    {
        // The file system panel takes the status panel's world position and rotation, so the swap
        // appears in place.
        fileSystemMenu.SetActive(true);
        fileSystemMenu.transform.position = statusMenu.transform.position;
        fileSystemMenu.transform.rotation = statusMenu.transform.rotation;

        speciesMenu.SetActive(false);
        genomeSetMenu.SetActive(false);
        cellTypeMenu.SetActive(false);
        modelSetMenu.SetActive(false);
        chromosomeMenu.SetActive(false);
        annotationMenu.SetActive(false);
        geneMenu.SetActive(false);

        // All submenus are hidden first, so the requested one ends up as the only visible submenu
        // even when it is one of the seven.
        go.SetActive(true);
        statusMenu.SetActive(false);
    }

    /// <summary>
    /// These parameterless wrappers let UI events open a specific submenu.
    /// </summary>
    public void OpenSpeciesMenu()
    {
        OpenMenu(speciesMenu);
    }

    public void OpenGenomeSetMenu()
    {
        OpenMenu(genomeSetMenu);
    }

    public void OpenCellTypeMenu()
    {
        OpenMenu(cellTypeMenu);
    }

    public void OpenModelSetMenu()
    {
        OpenMenu(modelSetMenu);
    }

    public void OpenChromosomeMenu()
    {
        OpenMenu(chromosomeMenu);
    }

    public void OpenAnnotationMenu()
    {
        OpenMenu(annotationMenu);
    }

    public void OpenGeneMenu()
    {
        OpenMenu(geneMenu);
    }
}
