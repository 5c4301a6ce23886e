/*
 * Checks the model search panel. Before a model is shown, the search is locked and no chromosome
 * is named. Once chromosome 1 is rendered, the panel unlocks and takes a base pair range from its
 * fields or number pad. It then highlights that stretch of the model and moves the player beside
 * it. Submit is enabled only for a nonempty range inside the model.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SearchTests
{
    [Fact]
    public void SearchingARangeHighlightsItAndFliesThePlayerThere()
    {
        using TestHost host = new TestHost();
        host.Run("frames 70", "call \"Main Menu\" switchMenu Search");
        string locked = host.Run("show Search");
        Assert.Contains("    Model Search Button (Locked)", locked);
        Assert.Contains("    Model Search Locked\n", locked);
        Assert.DoesNotContain("    Model Search\n", locked);
        Assert.Contains("Chromosome Text: -", locked);
        Assert.DoesNotContain("Exception", host.Log);
        host.Run("call Search switchMenu \"Main Menu\"");

        host.Render("1");
        string search = host.Run("call Menus switchMenu Search", "show Search");
        Assert.Contains("Species Text: Human", search);
        Assert.Contains("Chromosome Text: Chromosome 1", search);
        Assert.Contains("Start Field [400000]", search);
        Assert.Contains("    Model Search\n", search);
        Assert.DoesNotContain("    Model Search Locked\n", search);
        Assert.DoesNotContain("Model Search Button (Locked)", search);

        // After clearing, 4 and then 000009 give 4000009, and one delete leaves 400000.
        host.Run("call \"Model Search\" ActivateNumpad 1", "call \"Start Pad\" ClearTextField", "call \"Start Pad\" UpdateInputField 4");
        foreach (char digit in "000009") host.Run($"call \"Start Pad\" UpdateInputField {digit}");
        host.Run("call \"Start Pad\" DeleteTextField", "type \"End Field\" 600000");
        Assert.Contains("Start Field [400000]", host.Run("show \"Model Search\""));
        Assert.True(TestHost.Find<Button>("Submit").interactable);

        host.Run("call \"Model Search\" RunSearch", "frames 130");
        GameObject highlight = GameObject.Find("Search Highlight(Clone)");
        // Points are 25000 bp and 0.1 apart from x = -2.05, so 400000 is point 16 at -0.45 and
        // 600000 is point 24 at 0.35.
        Bounds bounds = highlight.GetComponent<Renderer>().bounds;
        // 400000 to 600000 bp runs from x = -0.45 to 0.35 along chromosome 1.
        Assert.Equal(-0.45, bounds.center.x - bounds.extents.x, 0.01);
        Assert.Equal(0.35, bounds.center.x + bounds.extents.x, 0.01);
        Vector3 player = GameObject.Find("Player").transform.position;
        // After 130 frames the player is within half a unit of the highlight centre.
        Assert.True(Vector3.Distance(player, bounds.center) < 0.5f);
        Assert.True(GameObject.Find("Controller").activeInHierarchy);
        Assert.Equal("Chromosome 1\n400000 - 600000", TestHost.Find<Text>("Data Panel(Clone)").text);
    }

    [Theory]
    [InlineData("0", "1000000", true)]
    [InlineData("0", "1000001", false)]
    [InlineData("500000", "500000", false)]
    [InlineData("", "500000", false)]
    public void SubmitIsUsableOnlyForARangeInsideTheModel(string start, string end, bool usable)
    {
        using TestHost host = new TestHost();
        host.Render("1");
        host.Run("call Menus switchMenu Search", $"type \"Start Field\" {start}", $"type \"End Field\" {end}");
        Assert.Equal(usable, TestHost.Find<Button>("Submit").interactable);
    }
}
