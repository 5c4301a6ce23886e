using UnityEngine;

/// <summary>
/// Render settings shared by the model, annotation and search meshes, and the model scale.
/// </summary>
public class GV_RenderSystem : MonoBehaviour
{
    [Range(1f, 100f)]
    [Tooltip("Ratio of units in data to world space")]
    public float WorldScale = 1f;

    public GV_Spline geneSpline;
    public int interpolateSteps = 5;

    void Awake()
    {
        geneSpline = new GV_Spline(5, 12 * 0.001f);
    }

    /// <summary>
    /// Applies the saved "Model Scale" to the shown model and its annotations.
    /// </summary>
    public void ScaleWorld()
    {
        WorldScale = PlayerPrefs.GetInt("Model Scale");
        GenomeManager.Instance.models.localScale = Vector3.one * WorldScale;
        GenomeManager.Instance.AnnotationVisuals.transform.localScale = Vector3.one * WorldScale;
    }
}
