/*
 * Checks the player side of the program through text commands. The splash hands over to the main
 * menu and its music, and the chosen experience picks the camera rig. Settings are seeded into
 * PlayerPrefs on the first start and read back on the next. The tests also cover the menu and
 * panel toggles, movement at the saved speed until the player is locked, and the music volume
 * levels.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using VRTK;
using Xunit;

public class PlayerTests
{
    static Camera ScreenCamera() => TestHost.Find<Camera>("Screen Camera");

    [Fact]
    public void TheProgramGoesFromTheSplashThroughTheMainMenuIntoTheBrowser()
    {
        using TestHost host = new TestHost("Splash");
        // Two seconds after the splash's first frame.
        host.Run("frames 120");
        // At frame 120 the splash is still shown, and one frame later it is gone and the main menu
        // music has started.
        Assert.NotNull(GameObject.Find("Splash"));
        host.Run("frames 1");
        Assert.Null(GameObject.Find("Splash"));
        Assert.Contains("Audio: Music plays main menu music (loop) at volume 0.66", host.Log);

        // show prints the menu's object tree, so the 2D controls object must appear there after
        // enableControls.
        Assert.Contains("Controls 2D\n", host.Run("call MainMenu enableControls 2D", "show MainMenu"));
        Assert.Contains("Intro Voice plays intro 1 once at volume 0.66", host.Log);
        // The second intro line waits 280 more frames instead of playing with the first.
        Assert.DoesNotContain("intro 2", host.Log);
        host.Run("frames 280");
        Assert.Contains("Intro Voice plays intro 2 once at volume 0.66", host.Log);

        host.Run("call MainMenu SetExperienceType 2D", "call MainMenu OpenScene GenomeBrowser", "frames 1");
        Player player = TestHost.Find<Player>("Player");
        // A 2D experience opens the browser in Screen mode, with the screen camera as the player
        // camera and every VR canvas disabled.
        Assert.Equal(Player.Mode.Screen, player.mode);
        Assert.Same(player.ScreenCam, player.playerCam);
        Assert.All(TestHost.Find<GV_MainMenu>("MainMenu").VRObjs, o => Assert.False(o.GetComponent<VRTK_UICanvas>().enabled));
        Assert.Contains("Audio: Music plays browser music (loop) at volume 0.66", host.Log);

        host.Run("frames 60");
        GameObject menu = GameObject.Find("Main Menu");
        // Sixty frames later the menu sits half a unit in front of the player camera.
        Assert.True(menu.transform.position == player.playerCam.transform.position + 0.5f * player.playerCam.transform.forward);
        // 140, 206 and 250 match the seeded defaults checked in the next test: Red 140 and green
        // 206.
        Assert.True(ScreenCamera().backgroundColor == new Color(140 / 255f, 206 / 255f, 250 / 255f));

        host.Run("call \"UI Manager\" OpenScene MainMenu", "call MainMenu QuitApp");
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void SettingsAreSeededOnTheFirstStartAndReadBackOnTheNext()
    {
        using TestHost host = new TestHost();
        // The first start is of a scene that leaves out the optional debug panel.
        Engine.Reset();
        // The GenomeBrowser entry builds the usual scene and then drops the debug manager. Single
        // throws unless exactly one object has a GenomeManager.
        Engine.Scenes = new Dictionary<string, Action> { ["GenomeBrowser"] = () =>
        {
            Scenes.All["GenomeBrowser"]();
            Engine.AllObjects().Select(g => g.GetComponent<GenomeManager>()).Single(m => m != null).DebugManager = null;
        } };
        Engine.LoadScene("GenomeBrowser");
        host.Run("frames 61");
        // The first start writes the defaults and must run without the debug manager and without
        // any exception.
        Assert.Equal(10, PlayerPrefs.GetInt("Player Speed"));
        Assert.Equal(140, PlayerPrefs.GetInt("Red"));
        Assert.NotNull(GameObject.Find("Main Menu"));
        Assert.DoesNotContain("Exception", host.Log);

        host.Run("call GenomeManager SetColorRed 200", "call GenomeManager SetPlayerSpeed 20", "call GenomeManager SetSoundVolume 50");
        // A sound volume of 50 applies at once as 0.5.
        Assert.Equal(0.5f, TestHost.Find<AudioSource>("Background Music").volume);
        // The colour is applied at the next start.
        Assert.Equal(140 / 255f, ScreenCamera().backgroundColor.r, 3);

        // Start brings back the usual scene map and reads the same PlayerPrefs file. The values
        // set above return, while green keeps its default of 206.
        host.Start("GenomeBrowser");
        host.Run("frames 61");
        GV_SettingsManager settings = TestHost.Find<GV_SettingsManager>("GenomeManager");
        Assert.Equal((20, 200, 206), (settings.playerSpeed, settings.redRGB, settings.greenRGB));
        Assert.Equal(200 / 255f, ScreenCamera().backgroundColor.r, 3);
    }

    [Fact]
    public void TheMenuTogglesWithMAndThePanelsSwapTheirButtons()
    {
        using TestHost host = new TestHost();
        host.Run("frames 61");
        Assert.NotNull(GameObject.Find("Main Menu"));
        // M hides the main menu and shows Maximize Menu. MaximizeMenu reverses this.
        host.Run("key M", "frames 1");
        Assert.Null(GameObject.Find("Main Menu"));
        Assert.NotNull(GameObject.Find("Maximize Menu"));
        host.Run("call MainMenu MaximizeMenu");
        Assert.NotNull(GameObject.Find("Main Menu"));
        Assert.Null(GameObject.Find("Maximize Menu"));

        // Expanding swaps Expand for Shrink and puts the canvas in screen overlay. Shrinking swaps
        // them back and returns the canvas to world space at a scale of 0.001.
        host.Run("call \"UI Manager\" ExpandPanel");
        Assert.Equal((false, true), (GameObject.Find("Expand") != null, GameObject.Find("Shrink") != null));
        Assert.Equal(RenderMode.ScreenSpaceOverlay, TestHost.Find<Canvas>("Main Menu").renderMode);
        host.Run("call \"UI Manager\" ShrinkPanel");
        Assert.Equal((true, false), (GameObject.Find("Expand") != null, GameObject.Find("Shrink") != null));
        Assert.Equal(RenderMode.WorldSpace, TestHost.Find<Canvas>("Main Menu").renderMode);
        Assert.Equal(0.001f, GameObject.Find("Main Menu").transform.localScale.x, 5);
    }

    [Fact]
    public void ThePlayerMovesAtItsSpeedUntilLocked()
    {
        using TestHost host = new TestHost();
        host.Run("frames 61", "call GenomeManager SetPlayerSpeed 6");
        Transform player = GameObject.Find("Player").transform;

        // At speed 6 and sixty frames a second, thirty frames of w move 6 × 0.5 = 3 units. With
        // shift held, the next thirty frames move 15 more, five times the walking speed, reaching
        // 18.
        host.Run("hold w 30", "frames 30");
        Assert.Equal(3f, player.position.z, 3);
        host.Run("hold w 30", "hold \"left shift\" 30", "frames 30");
        Assert.Equal(18f, player.position.z, 3);

        // Space locks the player, so neither w nor mouse movement changes position or facing.
        host.Run("key Space", "hold w 30", "axis \"Mouse X\" 5", "frames 30");
        Assert.Equal(18f, player.position.z, 3);
        Assert.True(player.forward == Vector3.forward);
    }

    [Fact]
    public void InMobileModeTheCameraMovesWhileItsButtonIsHeld()
    {
        using TestHost host = new TestHost("MainMenu");
        host.Run("call MainMenu SetExperienceType Mobile", "call MainMenu OpenScene GenomeBrowser", "frames 1");
        Player player = TestHost.Find<Player>("Player");
        Assert.Same(player.MobileCam, player.playerCam);
        // Mobile mode uses the mobile camera and builds no Screen rig.
        Assert.Null(GameObject.Find("Screen"));

        host.Run("point Forward down", "frames 29", "point Forward up", "frames 10");
        // The camera is expected to move for thirty frames at 100 units a second, 100 / 60 × 30 =
        // 50 units, and no further after release.
        Assert.Equal(100f / 60 * 30, player.MobileCam.transform.position.z, 2);

        // Switched to Screen mode, only the screen rig runs.
        host.Run("call Player UpdateModeType 2D");
        Assert.Same(player.ScreenCam, player.playerCam);
        Assert.Equal((true, false), (GameObject.Find("Screen") != null, GameObject.Find("Mobile") != null));
    }

    [Theory]
    [InlineData("VR", "VR")]
    [InlineData("Tablet", "Screen")]
    public void TheModeComesFromTheSavedExperience(string experience, string rig)
    {
        using TestHost host = new TestHost();
        // The saved experience picks the rig: VR gives the VR rig and Tablet the Screen rig.
        // interaction is the Controller child of the active rig.
        PlayerPrefs.SetString("experience", experience);
        host.Start("GenomeBrowser");
        host.Run("frames 1");
        Player player = TestHost.Find<Player>("Player");
        Assert.NotNull(GameObject.Find(rig));
        Assert.Same(player.GetActiveModeObj().transform.Find("Controller").gameObject, player.interaction);
    }

    [Fact]
    public void TheMusicVolumeLevelsRunFromMutedToFull()
    {
        using TestHost host = new TestHost("MainMenu");
        // The main menu starts at 0.66. Level 1 mutes and level 4 is full volume.
        Assert.Equal(0.66f, AudioListener.volume);
        host.Run("call Music SetVolumeLevel 1");
        Assert.Equal(0f, AudioListener.volume);
        host.Run("call Music SetVolumeLevel 4");
        Assert.Equal(1f, AudioListener.volume);

        // Level 2 survives the trip through the browser: the listener volume changed there is set
        // back to 0.1 on return. The trip also leaves a single music manager.
        host.Run("call Music SetVolumeLevel 2", "call MainMenu OpenScene GenomeBrowser");
        AudioListener.volume = 1f;
        host.Run("call \"UI Manager\" OpenScene MainMenu", "frames 1");
        Assert.Equal(0.1f, AudioListener.volume);
        Assert.Single(Engine.AllObjects(), g => g.GetComponent<MusicManager>() != null);
    }
}
