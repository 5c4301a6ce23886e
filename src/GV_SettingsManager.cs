/*
 * Holds the app's user settings in three places: defaults set in the inspector, working copies in
 * fields, and stored copies in PlayerPrefs. Awake fills the fields from the defaults. Initialize
 * then waits one second and writes the fixed annotation prefs. On first run it also seeds every
 * setting pref with its default, then reloads the fields from prefs and applies the colour to the
 * player camera background. Most Set methods only write a pref; SetSoundVolume and SetModelScale
 * also act at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GV_SettingsManager : MonoBehaviour
{
    /* Default  Settings */
    [Header("Default Variable Settings")]
    public MovementType MOVEMENT_TYPE = MovementType.Controller;
    public int DEFAULT_PLAYER_SPEED = 10;
    public int SEQUENCE_SELECTION = 50;
    public int MODEL_SCALE = 1;
    public int RED = 140;
    public int GREEN = 206;
    public int BLUE = 250;
    public Color DEFAULT_COLOR = new Color(140f, 206f, 250f, 1f);
    public int MUSIC_LEVEL = 50;
    /* Variable Settings */
    [Header("Variable Settings")]
    public int playerSpeed;
    public int sequenceSelection;
    public int modelScale;
    public MovementType movementType;
    public int redRGB;
    public int greenRGB;
    public int blueRGB;
    public Color color;
    public int musicLevel;
    /* Reference Objects */
    [Header("Reference Variables")]
    public Material SkyBoxMaterial;
    public AudioSource music;
    /// <summary>
    /// Stored in prefs as its int value, ViewArea 0 and Controller 1, so the default writes 1.
    /// </summary>
    public enum MovementType
    {
        ViewArea,
        Controller
    }

    /// <summary>
    /// Runs before any Start, so the fields hold the inspector defaults until Initialize reloads
    /// them from prefs.
    /// </summary>
    void Awake()
    {
        InitializeDefaultValues();

    }

    /// <summary>
    /// Callers must invoke this for stored prefs to be loaded and applied; the one-second delay is
    /// passed to Initialize_enum.
    /// </summary>
    public void Initialize() { StartCoroutine(Initialize_enum(1f)); }

    private void InitializeDefaultValues()
    {
        playerSpeed = DEFAULT_PLAYER_SPEED;
        sequenceSelection = SEQUENCE_SELECTION;
        modelScale = MODEL_SCALE;
        movementType = MOVEMENT_TYPE;
        redRGB = RED;
        greenRGB = GREEN;
        blueRGB = BLUE;
        color = new Color(RED, GREEN, BLUE, 1f);
        musicLevel = MUSIC_LEVEL;
    }
    /// <summary>
    /// InitializeSettings must come first so every key exists, since PlayerPrefs.GetInt returns 0
    /// for a missing key; that would give speed 0 and a black background.
    /// </summary>
    public IEnumerator Initialize_enum(float delay = 0f)
    {
        yield return new WaitForSeconds(delay);
        InitializeSettings();
        loadVariablesFromPrefs();
        setValuesToActions();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void loadVariablesFromPrefs()
    {
        playerSpeed = PlayerPrefs.GetInt("Player Speed");
        sequenceSelection = PlayerPrefs.GetInt("Sequence Selection");
        modelScale = PlayerPrefs.GetInt("Model Scale");
        redRGB = PlayerPrefs.GetInt("Red");
        greenRGB = PlayerPrefs.GetInt("Green");
        blueRGB = PlayerPrefs.GetInt("Blue");
        musicLevel = PlayerPrefs.GetInt("Music Level");
        color = getColorRGB(redRGB, greenRGB, blueRGB);
        // Cast from the stored int, so a stored 1 becomes Controller.
        movementType = (MovementType)PlayerPrefs.GetInt("Movement Type");
    }
    /// <summary>
    /// Only the pref changes; playerSpeed picks it up on the next loadVariablesFromPrefs.
    /// </summary>
    public void SetPlayerSpeed(int playerSpeed) { PlayerPrefs.SetInt("Player Speed", playerSpeed); }

    public void SetModelScale(int modelScale)
    {

        PlayerPrefs.SetInt("Model Scale", modelScale);
        // The pref is stored first, then the renderer rescales the world.
        GenomeManager.Instance.render.ScaleWorld();
    }

    public void SetSequenceSelection(int sequenceSelection) { PlayerPrefs.SetInt("Sequence Selection", sequenceSelection); }
    public void SetSoundVolume(int musicLevel)
    {
        PlayerPrefs.SetInt("Music Level", musicLevel);
        // AudioSource volume runs from 0 to 1, so a level of 50 gives 0.5.
        music.volume = musicLevel / 100f;
    }
    public void SetMovementType(MovementType movementType) { PlayerPrefs.SetInt("Movement Type", (int)movementType); }

    /// <summary>
    /// The colour setters only store a channel; the camera background changes when Initialize_enum
    /// runs again and reaches changeColor.
    /// </summary>
    public void SetColorRed(int c) {
        PlayerPrefs.SetInt("Red", c);
    }
    public void SetColorBlue(int c) {
        PlayerPrefs.SetInt("Blue", c);
    }
    public void SetColorGreen(int c) {
        PlayerPrefs.SetInt("Green", c);
    }


    void InitializeSettings()
    {
        // These three prefs are overwritten on every Initialize, unlike the user settings below,
        // which are only seeded once.
        PlayerPrefs.SetInt("MaxAnnotations", 50000);
        PlayerPrefs.SetString("DoubleSidedAnnotation", "true");
        PlayerPrefs.SetFloat("HoverRadius", 1);
        /* Load the default settings into Preferences */
        if (!IsPrefsInitialized()) { setPrefsToDefault(); }
    }
    /// <summary>
    /// Writes every user-setting key, so after one call IsPrefsInitialized is true and later runs
    /// keep the user's values.
    /// </summary>
    public void setPrefsToDefault()
    {

        PlayerPrefs.SetInt("Player Speed", DEFAULT_PLAYER_SPEED);
        PlayerPrefs.SetInt("Sequence Selection", SEQUENCE_SELECTION);
        PlayerPrefs.SetInt("Model Scale", MODEL_SCALE);
        PlayerPrefs.SetInt("Movement Type", (int)MOVEMENT_TYPE);
        PlayerPrefs.SetInt("Red", RED);
        PlayerPrefs.SetInt("Green", GREEN);
        PlayerPrefs.SetInt("Blue", BLUE);
        PlayerPrefs.SetInt("Music Level", MUSIC_LEVEL);
    }

    public bool IsPrefsInitialized()
    {              
        // Only "Red" is checked, relying on setPrefsToDefault writing all keys together.
        if (PlayerPrefs.HasKey("Red")) { return true; }
        return false;
    }

    /// <summary>
    /// Maps 0 to 255 channels onto Unity's 0 to 1 range; the defaults 140, 206 and 250 give about
    /// 0.549, 0.808 and 0.980.
    /// </summary>
    public static Color getColorRGB(int red, int green, int blue)
    {
        return new Color(red / 255f, green / 255f, blue / 255f, 1f);
    }

    /// <summary>
    /// Changes the player camera's background directly and stores nothing in prefs.
    /// </summary>
    public void SetColor(Color c)
    {
        GenomeManager.Instance.Player.playerCam.GetComponent<Camera>().backgroundColor = c;
    }


    private void setValuesToActions()
    {
        changeColor();
    }

    private void changeColor()
    {
        // Rebuilds color from the integer channels loaded from prefs before applying it.
        color = getColorRGB(redRGB,greenRGB,blueRGB);
        SetColor(color);
    }
}
