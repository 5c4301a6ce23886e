/*
 * Shows the names of genes near a ray hit on a genome segment in a TextMeshPro label. Start binds
 * the canvas to the VR or screen camera, depending on the player mode. ShowHighlightedGenes maps
 * the hit point to a base-pair index and queries the current gene set for a window around it. It
 * then writes one line per gene, and the window width comes from the "Sequence Selection" player
 * preference.
 */
using System.Collections.Generic;
using UnityEngine;

using TMPro;

using GenomeBrowser;

public class GV_DisplayGenes : MonoBehaviour
{
    [Header("Reference Managers")]
    public GV_GeneVisuals GV_GeneVisuals;
    public TextMeshProUGUI text;

    [Header("Reference Values")]
    public List<string> geneNames;
    public bool VRmode;

    public void Start()
    {
        // GetModeType returns "Vr" for VR mode; any other mode, including mobile, takes the screen
        // camera.
        if(GenomeManager.Instance.Player.GetModeType() == "Vr")
        {
            ModeSetting_VR();
        } else
        {
            ModeSetting_Screen();
        }
    }

    private void ModeSetting_VR()
    {
        VRmode = true;
        text.transform.localPosition = new Vector3(50, 50, 0);
        GetComponent<Canvas>().worldCamera = GenomeManager.Instance.Player.VrCam.GetComponent<Camera>();
    }

    private void ModeSetting_Screen()
    {
        VRmode = false;
        GetComponent<Canvas>().worldCamera = GenomeManager.Instance.Player.ScreenCam.GetComponent<Camera>();
    }

    public void ShowHighlightedGenes(GV_Segment segment, RaycastHit hit)
    {
        // Unless genes are enabled and a gene source is loaded, nothing is shown or cleared, so
        // the label keeps its previous text.
        if (GV_GeneVisuals.genesEnabled)
        {
            if (GV_GeneVisuals.currentGeneSource != null)
            {
                List<string> names = GetGenesHighlighted(segment, hit);
                DisplayHighlightedGenes(names);
            }
        }
    }

    public List<string> GetGenesHighlighted(GV_Segment segment, RaycastHit hit)
    {
        List<GV_Gene> newGeneDisplay = new List<GV_Gene>();

        List<string> names = new List<string>();

        // Window width in base pairs: each step of the preference adds 2000, so a value of 0 or an
        // unset key gives a zero-width window.
        int view = PlayerPrefs.GetInt("Sequence Selection") * 2000;

        GV_GeneSet gs = GV_GeneVisuals.GetCurrentGeneSet();

        float relative_d = GetProjectedRelativeDistance(hit, segment);

        // Example: start 1000, end 3000 and relative_d 0.25 give 1500; with view 6000 the query
        // runs from max(0, -1500) = 0 to 4500.
        int bp_index = Mathf.RoundToInt((segment.end.Bp_index - segment.start.Bp_index) * relative_d) + segment.start.Bp_index;
        int bp_range = bp_index - (view / 2);
        int real = Mathf.Max(0, bp_range);
        int boundary_end = bp_index + (view / 2);

        foreach (GV_Gene gene in gs.Query(real, boundary_end ))
        {
            names.Add(gene.Direction + "  " + gene.Name);
        }

        return names;
    }

    //Obtaining and Setting List of genes to UI Text
    public void DisplayHighlightedGenes(List<string> names)
    {
        if(names != null)
        {
            text.text = GetStringFormattedGenes(names);
        } else
        {
            text.text = "";
        }

        //If New List Has Genes
        if (names != null)
        {
            text.transform.localScale = new Vector3(1,1,1);

            if (VRmode)
            {
                text.transform.localPosition = new Vector3(50, 50, 0);
            }
        }
    }

    private string GetStringFormattedGenes(List<string> names)
    {
        string names_formatted = "";

        foreach (string name in names)
        {
            names_formatted += name + "\n";
        }

        return names_formatted;
    }


    public void ClearHighlightedGenes()
    {
        DisplayHighlightedGenes(new List<string>());
    }

    public static float GetProjectedRelativeDistance(RaycastHit hit, GV_Segment segment)
    {
        Vector3 Projection = Vector3.Project(hit.point - segment.start.Position, segment.end.Position - segment.start.Position);

        // Uses the length of the projection, so the ratio is never negative; a zero-length segment
        // divides by zero.
        return (Projection.magnitude / (segment.end.Position - segment.start.Position).magnitude);
    }
}
