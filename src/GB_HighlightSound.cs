using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Plays the configured clip when the pointer enters; the sound manager is looked up in Start, so
/// hovering before Start would hit a null reference.
/// </summary>
public class GB_HighlightSound : MonoBehaviour, IPointerEnterHandler
{

    public SoundManager soundManager; // reference to SoundManager
    public int clip_id; // what sound to play

    // Start is called before the first frame update
    void Start()
    {
        soundManager = GameObject.Find("MainMenu").GetComponent<SoundManager>();
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        soundManager.play_sound(clip_id);
    }
}
