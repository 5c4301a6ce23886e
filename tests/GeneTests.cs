/*
 * Checks the gene list shown while the pointer is over the rendered chromosome 1: the Genes text
 * lists, one per line, each gene's strand and name for a window around the pointed base pair, read
 * from Resources/Genes/GRCh38.bed. The second test queries a GV_GeneSet built for one chromosome
 * directly.
 */
using System.IO;
using System.Linq;
using GenomeBrowser;
using TMPro;
using UnityEngine;
using Xunit;

public class GeneTests
{
    [Fact]
    public void HoveringTheModelListsTheGenesAroundThePointedSpot()
    {
        using TestHost host = new TestHost();
        host.Render("1");
        GV_Controller controller = TestHost.Find<GV_Controller>("Controller");
        TextMeshProUGUI genes = TestHost.Find<TextMeshProUGUI>("Genes");

        // The centre of the screen points between base pairs 500000 and 525000: a window of
        // 50 x 2000 bp around 512500.
        host.Run("call FileSystem OpenGeneMenu", "call GeneVisuals ToggleOn", "mouse 480 270", "frames 1");
        Assert.True(controller.isHovering);
        // Each line is the strand sign, two spaces and the gene name.
        Assert.Equal(new[] { "-  LEFT_EDGE", "+  MIDDLE", "+  RIGHT_EDGE" }, genes.text.TrimEnd('\n').Split('\n'));

        // On the data point of 500000 bp, and at the model's first point.
        host.Run("mouse 468 270", "frames 1");
        Assert.Equal(new[] { "-  LEFT_EDGE", "+  MIDDLE" }, genes.text.TrimEnd('\n').Split('\n'));
        host.Run("mouse 0.5 270", "frames 1");
        Assert.Equal(new[] { "+  FAR" }, genes.text.TrimEnd('\n').Split('\n'));
        // At twice the model scale, the spot at 562500 bp still lists the genes around it.
        host.Run("call GenomeManager SetModelScale 2", "mouse 526.8 270", "frames 1");
        Assert.Equal(new[] { "+  MIDDLE", "+  RIGHT_EDGE", "-  OUTSIDE" }, genes.text.TrimEnd('\n').Split('\n'));
        Assert.DoesNotContain("Exception", host.Log);

        host.Run("key Mouse0", "frames 1");
        Assert.Contains("SPAWN DARTA PANEL", host.Log);

        host.Run("mouse 10 10", "frames 1");
        Assert.False(controller.isHovering);
        Assert.Equal("", genes.text);

        // With genes off, hovering still registers but lists nothing.
        host.Run("call GeneVisuals ToggleOff", "mouse 480 270", "frames 1");
        Assert.True(controller.isHovering);
        Assert.Equal("", genes.text);
    }

    [Fact]
    public void AGeneSetHoldsOneChromosomeAndAnswersWhatOverlapsARange()
    {
        using TestHost host = new TestHost();
        GV_GeneSet set = new GV_GeneSet(Path.Combine(Application.dataPath, "Resources", "Genes", "GRCh38.bed"), "chr1");

        // 462500 to 562500 is the 100000 bp window around 512500 that the hover test uses.
        Assert.Equal(new[] { "LEFT_EDGE", "MIDDLE", "RIGHT_EDGE" }, set.Query(462500, 562500).Select(g => g.Name));
        Assert.Equal(new[] { "FAR" }, set.Query(0, 10000).Select(g => g.Name));
        Assert.Empty(set.Query(40001, 439999));
        // OTHER_CHROMOSOME lies elsewhere, so a set built for chr1 leaves it out even over a wide
        // range.
        Assert.DoesNotContain(set.Query(0, 1000000), g => g.Name == "OTHER_CHROMOSOME");
    }
}
