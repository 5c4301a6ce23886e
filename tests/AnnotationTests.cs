/*
 * Checks that annotation tracks, tab-separated files of regions with chromosome, start, end and
 * optional name and score, are read from the data folder and drawn as bands over the rendered
 * model. Enable drives the annotation menu through TestHost commands and waits until reading
 * finishes; Bands then gathers every band under AnnotationVisuals, shown or hidden, with the
 * Hierarchy walk. Floats are compared through FloatComparer, and tests that need other data write
 * their track files before rendering.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class AnnotationTests
{
    /// <summary>
    /// Path of one chromosome's file of a track for GM12878 cells of GRCh38 human, for example
    /// Annotations/Islands/chr1.bed; tests overwrite it to change a track.
    /// </summary>
    static string Track(string name, string chromosome) =>
        Path.Combine(Application.dataPath, "Resources", "Genome Database", "Human", "GRCh38", "Cells", "GM12878", "Annotations", name, "chr" + chromosome + ".bed");

    /// <summary>
    /// Bands come in depth-first order of the hierarchy, hidden ones included, which is why the
    /// tests check activeSelf after toggling off.
    /// </summary>
    static List<GameObject> Bands() =>
        GameObject.Find("AnnotationVisuals").GetComponentsInChildrenOf().Where(b => b.GetComponent<GV_Annotation__Element>() != null).ToList();

    /// <summary>
    /// The commands in then run right after ToggleOn and before the wait, so a toggle given there
    /// reaches the visuals while the track is still being read.
    /// </summary>
    static void Enable(TestHost host, string track, params string[] then)
    {
        host.Run("call FileSystem OpenAnnotationMenu", $"click {track} SetAnnotation", "call AnnotationVisuals ToggleOn");
        host.Run(then);
        // The track is read on another thread; the bands follow after a second's wait each side.
        TestHost.FramesUntil(() => !TestHost.Find<GV_AnnotationVIsuals>("AnnotationVisuals").CurrentAnnotationProcesses.Any());
        // 150 frames are 2.5 seconds at the stub's fixed 1/60 s step, which covers the waits on
        // both sides.
        host.Run("frames 150");
    }

    [Fact]
    public void AnEnabledTrackIsLaidOverTheModelAsBandsShadedByScore()
    {
        using TestHost host = new TestHost();
        host.Render("1");
        Enable(host, "Islands");

        List<GameObject> bands = Bands();
        Assert.Equal(new[] { 100000, 300000, 700000 }, bands.Select(b => b.GetComponent<GV_Annotation__Element>().Start));
        Assert.All(bands, b => Assert.True(b.activeSelf));
        // Scores 2, 10 and 6 of a range 2..10: the lowest is floored at 0.1 of the range.
        Assert.Equal(new[] { 0.5f, 0.95f, 0.7f }, bands.Select(b => b.GetComponent<Renderer>().material.color.a), new FloatComparer());
        Assert.True(bands.All(b => b.GetComponent<MeshFilter>().sharedMesh.vertices.Length > 0));

        Assert.Contains("Annotation: Islands", host.Run("call Menus switchMenu Status", "show Status"));
        // The menus are opened from Status again so the track's button shows its current state,
        // on, which offers Disable and not Enable.
        string buttons = host.Run("call Menus switchMenu Status", "call FileSystem OpenAnnotationMenu", "click Islands SetAnnotation", "show \"Annotation Buttons\"");
        Assert.Contains("Disable", buttons);
        Assert.DoesNotContain("Enable", buttons);

        // ToggleOff hides the bands without removing them, since Bands still finds them, inactive.
        host.Run("call AnnotationVisuals ToggleOff", "frames 1");
        Assert.All(Bands(), b => Assert.False(b.activeSelf));

        // Enabled again, the same bands show; the file is not read again.
        TestHost.Write(Track("Islands", "1"), "chr1\t1000\t2000\tnew\t1");
        host.Run("call AnnotationVisuals Toggle", "frames 1");
        Assert.Equal(bands, Bands());
        Assert.All(bands, b => Assert.True(b.activeSelf));

        host.Run("call AnnotationVisuals disableAll", "frames 1");
        Assert.All(Bands(), b => Assert.False(b.activeSelf));

        // On another model: toggled off before it was ever drawn there, then on and off again while
        // its bands are built, the track is built hidden and shows when toggled on.
        host.Run("call FileSystem OpenChromosomeMenu", "click 2 SetChromosome", "click 2 SetCurrentModel", "call FileSystemData AskForRendering", "frames 5", "call AnnotationVisuals ToggleOff");
        // ToggleOff goes in as a then command, so it lands while chromosome 2's bands are being
        // built.
        Enable(host, "Islands", "call AnnotationVisuals ToggleOff");
        Assert.DoesNotContain(Bands(), b => b.activeSelf);
        host.Run("call AnnotationVisuals ToggleOn", "frames 1");
        Assert.Equal(new[] { "chr2" }, Bands().Where(b => b.activeSelf).Select(b => b.GetComponent<GV_Annotation__Element>().Chr));
        Assert.DoesNotContain("Exception", host.Log);
    }

    [Fact]
    public void UpdatingTheColourRecoloursTheCurrentTrackKeepingEachAlpha()
    {
        using TestHost host = new TestHost();
        host.Render("1");
        Enable(host, "Islands");
        Color chosen = new Color(0.1f, 0.2f, 0.3f);
        GameObject.Find("Color Menu").GetComponent<GV_AnnotationColorMenu>().selectedColor = chosen;

        host.Run("call AnnotationVisuals UpdateAnnotationColor");

        Assert.Equal(new[] { 0.5f, 0.95f, 0.7f }, Bands().Select(b => b.GetComponent<Renderer>().material.color.a), new FloatComparer());
        // Each band is compared with the chosen RGB and its own alpha, so only the colour channels
        // must change.
        Assert.All(Bands(), b => Assert.True(b.GetComponent<Renderer>().material.color == new Color(0.1f, 0.2f, 0.3f, b.GetComponent<Renderer>().material.color.a)));
    }

    [Fact]
    public void TrackLinesOfThreeFourAndFiveColumnsAreReadAndShorterOnesSkipped()
    {
        using TestHost host = new TestHost();
        // Lines of three, four, two and five columns: a missing name becomes "---", a missing
        // score 1, and the two-column line is skipped with a logged message.
        TestHost.Write(Track("Peaks", "1"), "chr1\t100000\t120000\nchr1\t200000\t220000\tnamed\nchr1\t300000\nchr1\t400000\t420000\tscored\t7.5");
        host.Render("1");
        Enable(host, "Peaks");

        GV_Annotation__Element[] elements = Bands().Select(b => b.GetComponent<GV_Annotation__Element>()).ToArray();
        Assert.Equal(new[] { ("---", 1f), ("named", 1f), ("scored", 7.5f) }, elements.Select(e => (e.Name, e.Score)));
        Assert.Contains("annotation line misformated: incorrect number of parameters size was (2)", host.Log);
    }

    [Fact]
    public void ATrackWithNoRegionsOrABadNumberDrawsNothingAndLaterTracksStillShow()
    {
        using TestHost host = new TestHost();
        // No line of three columns, and a word for a start.
        TestHost.Write(Track("Peaks", "1"), "chr1\t200000");
        TestHost.Write(Track("Islands", "1"), "chr1\tI1\t150000");
        host.Render("1");
        Enable(host, "Peaks");
        // The loading animation is back to Off after the failed read.
        Assert.Equal("Off", TestHost.Find<Animator>("Loading").state);
        Enable(host, "Islands");
        Assert.Empty(Bands());

        // Once the file is put right, the track is read again when toggled off and on.
        TestHost.Write(Track("Islands", "1"), "chr1\t100000\t150000\tI1\t2");
        host.Run("call AnnotationVisuals ToggleOff");
        Enable(host, "Islands");
        Assert.Equal(new[] { 100000 }, Bands().Where(b => b.activeSelf).Select(b => b.GetComponent<GV_Annotation__Element>().Start));
    }

    [Fact]
    public void ALargeTrackDrawsRunsOfTouchingRegionsAsOneBandWithTheMeanScore()
    {
        using TestHost host = new TestHost();
        // 5001 regions that each start where the last ends, then 5001 that start one base after.
        IEnumerable<string> first = Enumerable.Range(0, 5001).Select(k => $"chr1\t{90 * k}\t{90 * k + 90}\tA{k}\t{(k % 2 == 0 ? 2 : 4)}");
        // Each B region starts 71 bases after the last, one base past its 70-base end, and the run
        // still merges into one band.
        IEnumerable<string> second = Enumerable.Range(0, 5001).Select(k => $"chr1\t{600000 + 71 * k}\t{600000 + 71 * k + 70}\tB{k}\t8");
        TestHost.Write(Track("Peaks", "1"), string.Join("\n", first.Concat(second)));
        host.Render("1");
        Enable(host, "Peaks");

        GV_Annotation__Element[] elements = Bands().Select(b => b.GetComponent<GV_Annotation__Element>()).ToArray();
        // First run ends at 90 × 5000 + 90 = 450090, second at 600000 + 71 × 5000 + 70 = 955070;
        // each band counts its 5001 regions.
        Assert.Equal(new[] { (0, 450090, 5001), (600000, 955070, 5001) }, elements.Select(e => (e.Start, e.End, e.MergeCount)));
        Assert.Equal(new[] { 3.0004f, 8f }, elements.Select(e => e.Score), new FloatComparer());
        // A merged band keeps the name of its first region.
        Assert.Equal(new[] { "A0", "B0" }, elements.Select(e => e.Name));
    }
}

static class Hierarchy
{
    /// <summary>
    /// Yields each descendant before its own children, depth first, leaving out root itself.
    /// </summary>
    public static IEnumerable<GameObject> GetComponentsInChildrenOf(this GameObject root)
    {
        foreach (Transform child in root.transform)
        {
            yield return child.gameObject;
            foreach (GameObject g in child.gameObject.GetComponentsInChildrenOf()) yield return g;
        }
    }
}

class FloatComparer : IEqualityComparer<float>
{
    public bool Equals(float a, float b) => System.Math.Abs(a - b) < 1e-3f;
    /// <summary>
    /// Every float hashes to 0 so values equal within the tolerance never hash apart.
    /// </summary>
    public int GetHashCode(float f) => 0;
}
