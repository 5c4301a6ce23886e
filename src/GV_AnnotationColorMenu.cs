using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The annotation colour menu: the colour selected in it, the colour of an inactive annotation
/// button, and the swatch that shows the current annotation's colour.
/// </summary>
public class GV_AnnotationColorMenu : MonoBehaviour
{
    public Color selectedColor;
    public Color defaultColor = Color.white;
    public GameObject activeColorSwatch;

    public void UpdateColorSwatch(Color swatch)
    {
        selectedColor = swatch;
    }

    public void SetCurrentAnnotationButtonSwatchColor(Color c)
    {
        activeColorSwatch.GetComponent<Image>().color = c;
    }
}
