using UnityEngine;

/// <summary>
/// Turns the genes of the chosen chromosome on and off. They are read from the genome set's gene
/// file under Resources/Genes.
/// </summary>
public class GV_GeneVisuals : MonoBehaviour
{
    public bool genesEnabled;
    public string currentGeneSource;
    GV_GeneSet currentGeneSet;

    public GV_GeneSet GetCurrentGeneSet()
    {
        return currentGeneSet;
    }

    public void ToggleOn()
    {
        GB_ManageModelData data = GenomeManager.Instance.GB_ManageModelData;
        currentGeneSource = Tuto_Information.GetGenePath() + "/" + data.currentGenomeSet + ".bed";
        currentGeneSet = new GV_GeneSet(currentGeneSource, "chr" + data.currentChromosome);
        genesEnabled = true;
    }

    public void ToggleOff()
    {
        genesEnabled = false;
    }
}
