/*
 * Drives the program through text commands to check its screen panels. Screenshots taken with F2
 * are saved as time-named jpg files, listed as thumbnails, opened one at a time and deleted. The
 * F1 debug panel prints and copies genome choices, menu entries play sounds, the log panel appends
 * and clears, and the loading demo counts to its end. Each test builds its own host with a fresh
 * data folder.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using GenomeBrowser;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PanelTests
{
    /// <summary>
    /// Screenshots land here, inside the data folder the host points Application.dataPath at, so
    /// each test starts with it empty.
    /// </summary>
    static string Folder => Path.Combine(Application.dataPath, "Resources", "Screenshots");

    [Fact]
    public void ScreenshotsAreSavedListedOpenedAndDeleted()
    {
        using TestHost host = new TestHost();
        host.Run("call \"Screenshot [System]\" ToggleScreenshotMenu");
        // The folder starts empty, so opening the menu builds no thumbnails.
        Assert.Equal(0, GameObject.Find("Thumbnails").transform.childCount);
        Assert.DoesNotContain("Exception", host.Log);
        // The toggle closes the menu before F2. The screenshot buttons are expected to be absent
        // one frame after F2 and present again three frames later.
        host.Run("call \"Screenshot [System]\" ToggleScreenshotMenu", "key F2", "frames 1");
        Assert.Null(GameObject.Find("Screenshot Buttons"));
        host.Run("frames 3");
        Assert.NotNull(GameObject.Find("Screenshot Buttons"));
        // File names carry the time to the second, so waiting a second keeps the second shot from
        // reusing the first one's name. Without the wait only one file would be counted.
        Thread.Sleep(1000);
        host.Run("key F2", "frames 4");
        string[] files = Directory.GetFiles(Folder, "*.jpg").Select(Path.GetFileName).OrderBy(f => f).ToArray();
        Assert.Equal(2, files.Length);

        host.Run("call \"Screenshot [System]\" ToggleScreenshotMenu");
        Transform thumbnails = GameObject.Find("Thumbnails").transform;
        // Thumbnails are named by position, while each Name label shows a file name. The labels
        // are sorted before comparing, so their order is not checked.
        Assert.Equal(new[] { "Screenshot 1", "Screenshot 2" }, thumbnails.Cast<Transform>().Select(t => t.name));
        Assert.Equal(files, thumbnails.Cast<Transform>().Select(t => t.Find("Name").GetComponent<Text>().text).OrderBy(f => f));
        Assert.DoesNotContain("Exception", host.Log);

        host.Run("call \"Screenshot 1\" LoadImage");
        Sprite first = GameObject.Find("Single Screenshot").transform.Find("Image").GetComponent<Image>().sprite;
        host.Run("call \"Screenshot 2\" LoadImage");
        // The sprite kept from the first load is expected to compare as null, with its texture,
        // once the second image loads.
        Assert.True(first == null && first.texture == null);
        Assert.Equal(thumbnails.GetChild(1).Find("Name").GetComponent<Text>().text, TestHost.Find<Text>("File").text);
        // The opened shot is a texture one pixel wide, and the sprite covers all of it from the
        // origin.
        Assert.Equal(1, TestHost.Find<Image>("Image").sprite.texture.width);
        Assert.Equal(new Rect(0, 0, 1, 1), TestHost.Find<Image>("Image").sprite.rect);

        host.Run("call \"Screenshot [System]\" DeleteAllScreenshots");
        Assert.Empty(Directory.GetFiles(Folder, "*.jpg"));
        Assert.Equal(0, GameObject.Find("Thumbnails").transform.childCount);
    }

    [Fact]
    public void TheScreenshotListTakesJpgFilesOnlyAndNamesFilesByTheTime()
    {
        using TestHost host = new TestHost();
        ScreenshotSystem system = TestHost.Find<ScreenshotSystem>("Screenshot [System]");
        // The expected name is the current time in its default text form, with slashes and colons
        // turned to dashes and spaces to underscores. Taking it both before and after the shot
        // covers a second boundary passed during the call.
        string before = (DateTime.Now + ".jpg").Replace("/", "-").Replace(" ", "_").Replace(":", "-");
        system.TakeScreenshotAction();
        string after = (DateTime.Now + ".jpg").Replace("/", "-").Replace(" ", "_").Replace(":", "-");
        string taken = Path.GetFileName(Assert.Single(Directory.GetFiles(Folder)));
        Assert.Contains(taken, new[] { before, after });

        // A png and a .jpg.meta file are added, so the listing must match on the .jpg extension
        // alone. It returns bare file names, not paths.
        File.WriteAllText(Path.Combine(Folder, "picture.png"), "");
        File.WriteAllText(Path.Combine(Folder, "picture.jpg.meta"), "");
        Assert.Equal(new[] { taken }, system.GetFilesInPath(system.screenshot_folder, "*.jpg"));
    }

    [Fact]
    public void TheDebugPanelWritesTheChosenGenomeAndCopiesItsLog()
    {
        using TestHost host = new TestHost();
        host.Run("key F1", "frames 1");
        Assert.NotNull(GameObject.Find("Debug Canvas"));
        host.Choose("X");

        host.Run("call DebugManager GetCurrentSpecies", "call DebugManager GetCurrentChromosome", "call DebugManager GetAllGenomeSets", "call DebugManager GetCurrentModelFile");
        string log = TestHost.Find<Text>("Debug Text").text;
        // Each call prepends a block of separator, value, bold title and separator. The newest
        // call, the model file, therefore comes first and the species last.
        Assert.Matches(@"^-+\ncurrent model file : .*X\.csv\n<b>SET CHROMOSOME</b>\n-+\n-+\nGRCh38\n<b>ALL GENOME SETS</b>\n-+\n-+\nX\n<b>CURRENT CHROMOSOME</b>\n-+\n-+\nHuman\n<b>CURRENT SPECIES</b>", log);

        host.Run("call DebugManager SetCurrentSpecies Mouse");
        // Changing species clears the chosen chromosome.
        Assert.Null(TestHost.Find<GB_ManageModelData>("FileSystemData").currentChromosome);
        Assert.StartsWith("-----", TestHost.Find<Text>("Debug Text").text);

        host.Run("call DebugManager CopyToClipboard");
        Assert.Equal(TestHost.Find<Text>("Debug Text").text, GUIUtility.systemCopyBuffer);
    }

    [Fact]
    public void EntriesPlayTheirSoundsAndTheLogAndEditButtonRespond()
    {
        using TestHost host = new TestHost();
        host.Run("frames 61", "call \"Main Menu\" switchMenu FileSystem", "call FileSystem OpenSpeciesMenu");
        host.Run("point Human enter");
        // Entering an entry plays the highlight sound and clicking plays the press sound, each
        // read from the last log line.
        Assert.EndsWith("Audio: MainMenu plays item highlight once at volume 0.7", host.Log.TrimEnd());
        host.Run("click Human PlaySound 1");
        Assert.EndsWith("Audio: MainMenu plays button press once at volume 0.7", host.Log.TrimEnd());

        host.Run("call \"Log System\" Log first", "call \"Log System\" Log second", "call \"Log System\" LogLine second");
        // Log puts a newline before each message, while LogLine replaces the single-line field.
        Assert.Equal(("\nfirst\nsecond", "second"), (TestHost.Find<Text>("Log").text, TestHost.Find<Text>("Log Line").text));
        host.Run("call \"Log System\" Clear");
        Assert.Equal(("", "Cleared Logs"), (TestHost.Find<Text>("Log").text, TestHost.Find<Text>("Log Line").text));

        // The Edit button exists only while the pointer is over the Species entry.
        host.Run("call Menus switchMenu Status", "point Species enter");
        Assert.NotNull(GameObject.Find("Edit"));
        host.Run("point Species exit");
        Assert.Null(GameObject.Find("Edit"));
    }

    [Fact]
    public void TheLoadingDemoCountsToAThousandAndEnds()
    {
        using TestHost host = new TestHost();
        host.Run("frames 1", "call LoadingManager SetupLoading_demo");
        // After a thousand frames the message reads 1000/1000, the percent shows one decimal
        // place, the Loading animator is Off and loading has ended.
        Assert.True(TestHost.Find<LoadingManager>("LoadingManager").IsLoading());
        host.Run("frames 1000");
        Assert.Equal("label-test - 1000/1000", TestHost.Find<Text>("Message").text);
        Assert.Equal("100.0%", TestHost.Find<Text>("Percent").text);
        Assert.Equal("Off", TestHost.Find<Animator>("Loading").state);
        Assert.False(TestHost.Find<LoadingManager>("LoadingManager").IsLoading());
    }
}
