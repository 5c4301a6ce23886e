/*
 * Keeps one music player across scene loads and plays a looping clip per scene. Awake stores a
 * default volume level if none is saved and keeps only the first instance. OnSceneLoaded then
 * looks up the new scene's name in SceneAudioDict and switches, keeps or stops the clip.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

// Manages the music and the volume slider
public class MusicManager : MonoBehaviour
{
    public static MusicManager only_instance;
    [System.Serializable]
    public struct SceneAudio{
        public string scene;
        public AudioClip audio;
    }

    Dictionary<string, AudioClip> dictionary = new Dictionary<string, AudioClip>();
    public List<SceneAudio> SceneAudioDict;
    public AudioSource audioSource;

    /// <summary>
    /// Levels run from 1 to 4 and map to index level - 1, so level 3 sets AudioListener.volume to
    /// 0.66, and a level of 0 or above 4 throws.
    /// </summary>
    public float [] volume_levels = new float[] { 0f, 0.1f, 0.66f, 1f };

    public int current_volume;


    void Awake(){

        keep_one_instance();
        Debug.Log("Stand Alone Windows");
    }

    void Update()
    {
    }
    
    // Subscribes to the scene loaded event so the music can change with the scene
    void OnEnable()
    {
        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    void OnDisable()
    {
        SceneManager.sceneLoaded -= OnSceneLoaded;
    }

    // Makes sure only there's only one instance of music manager - single ton
    void keep_one_instance(){

        if(!PlayerPrefs.HasKey("volume")){
    		SetVolumeLevel(3);	
        }

        // The first instance survives scene loads. A later one destroys only this component, after
        // the default level may already have been written above.
        if (only_instance == null){
            only_instance = this;
            DontDestroyOnLoad(this);
            
        }else {
            Destroy(this);
        }
    }

    public void SetVolumeLevel(int level){
        PlayerPrefs.SetInt("volume",level);
        current_volume = level;
        AudioListener.volume = volume_levels[level -1];

    }
    void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {

        if(SceneAudioDict.Exists(o => o.scene == scene.name)){
            SceneAudio scene_audio = SceneAudioDict.Find(o => o.scene == scene.name);
            if(scene_audio.scene != null){
                AudioClip clip = scene_audio.audio;
                if (clip){
                    // A matching clip that is still playing is left alone, so scenes sharing a
                    // clip do not restart it; after each restart the saved level is applied again.
                    if(clip != audioSource.clip || !audioSource.isPlaying){
                        audioSource.Stop();
                        audioSource.clip = clip;
                        audioSource.loop = true;
                        audioSource.Play();
                        SetVolumeLevel(PlayerPrefs.GetInt("volume"));

                    }
                } else {
                    audioSource.clip = null;
                    audioSource.Stop();

                }
            }
        }





    }


}
