using UnityEngine;

/// <summary>
/// Play and stop happen only when the toggle-change flag is set, and nothing in this class sets it.
/// </summary>
public class PlayBackgroundMusic : MonoBehaviour {
	private AudioSource  m_MyAudioSource;
	private bool m_Play;
	private bool m_ToggleChange;


	void Start ()
	{
		m_MyAudioSource = GetComponent<AudioSource>();
		m_Play = true;
	}

	void Update ()
	{
		//Check if there is a toggle value change
		if (m_Play == true && m_ToggleChange == true)
		{
			//Play the audio you attach to AudioSource
			m_MyAudioSource.Play();
			//Ensure that the toggle change is set to false
			m_ToggleChange = false;
		}


		//Check if there is a toggle value change
		if (m_Play == false && m_ToggleChange == true)
		{
			//Stop the audio
			m_MyAudioSource.Stop();
			//Ensure that the toggle change is set to false
			m_ToggleChange = false;
		}
	}
}
