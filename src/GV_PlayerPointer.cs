using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The pointer on a player mode's interaction object; it makes the data panel of a searched range.
/// </summary>
public class GV_PlayerPointer : MonoBehaviour
{
    public GameObject dataPanelPrefab;

    /// <summary>
    /// Places a data panel beside the highlight, facing the player, naming the chromosome and the
    /// range.
    /// </summary>
    public void generateDataPanelAndHover(GameObject highlight, int start, int end)
    {
        Bounds bounds = highlight.GetComponent<Renderer>().bounds;
        Quaternion facing = GenomeManager.Instance.Player.playerCam.transform.rotation;
        GameObject panel = Instantiate(dataPanelPrefab, bounds.center + Vector3.right * bounds.extents.x, facing, null);
        string chromosome = GenomeManager.Instance.GB_ManageModelData.currentChromosome;
        panel.GetComponent<Text>().text = "Chromosome " + chromosome + "\n" + start + " - " + end;
    }
}
