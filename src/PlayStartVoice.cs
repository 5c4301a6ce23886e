using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// play the opening voice that explains the application

public class PlayStartVoice : MonoBehaviour
{
    public AudioClip intro1;
    public AudioClip intro2;
    private AudioSource audioSource;

    // Start is called before the first frame update
    void Start()
    {
        audioSource = GetComponent<AudioSource>();
        StartCoroutine(PlayIntroVoice());
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    IEnumerator PlayIntroVoice(){
        audioSource.PlayOneShot(intro1);
        // The delay is fixed at 4.6 seconds rather than taken from intro1's length, so changing
        // that clip can make the two overlap or leave a gap.
        yield return new WaitForSeconds(4.6f);
        audioSource.PlayOneShot(intro2);

    }
}
