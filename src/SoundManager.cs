/*
 * Plays UI sound effects at 0.7 volume scale. Start copies the three clips into audioclip, so
 * play_sound id 0 is item highlight, 1 is button press and 2 is menu highlight.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class SoundManager : MonoBehaviour
{
    public AudioClip itemHighlightSound;
    public AudioClip pressButtonSound;
    public AudioClip menuHighlightSound;


    public AudioClip[] audioclip;
    AudioSource audio;

    // Start is called before the first frame update
    void Start()
    {
        audio = GetComponent<AudioSource>();
        audioclip = new AudioClip[3];
        audioclip[0] = itemHighlightSound;
        audioclip[1] = pressButtonSound;
        audioclip[2] = menuHighlightSound;
 
        
    }

    public void play_sound(int clip_id)
    {
        audio.PlayOneShot(audioclip[clip_id], 0.7f);
    }
}
