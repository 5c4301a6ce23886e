/*
 * Checks how chosen chromosome models are read and drawn. Rendering leaves one model object under
 * the manager's models, replacing the previous one and sized by the points the host wrote. The
 * debug panel and the scale setting act on that model. Model files are read at startup and kept by
 * path, and the spline tube is checked ring by ring where it starts and ends.
 */
using System.IO;
using System.Linq;
using GenomeBrowser;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RenderTests
{
    [Fact]
    public void RenderingShowsTheChosenModelAndReplacesTheOneBefore()
    {
        using TestHost host = new TestHost();
        host.Choose("1");
        host.Run("call FileSystemData AskForRendering");
        Text message = TestHost.Find<Text>("Message");
        // 40 is one less than chromosome 1's 41 points. Loading stays busy until the next frame
        // prints done!.
        Assert.Equal("1 - 20/40", message.text);
        Assert.True(TestHost.Find<LoadingManager>("LoadingManager").IsLoading());

        // Asked again while it loads: skipped, so the count goes on rather than starting over.
        host.Run("call FileSystemData AskForRendering");
        Assert.Equal("1 - 30/40", message.text);
        host.Run("frames 1");
        Assert.Equal("done!", message.text);

        GenomeManager manager = TestHost.Find<GenomeManager>("GenomeManager");
        Transform model = Assert.Single(manager.models.Cast<Transform>());
        Assert.Same(model.gameObject, manager.currentModelObj);
        Assert.EndsWith("1.csv", manager.enabledModel);
        Assert.Equal(41, manager.enabledModelClass.Points.Count);
        Assert.NotNull(model.GetComponent<MeshCollider>().sharedMesh);
        Bounds bounds = model.GetComponent<Renderer>().bounds;
        // Chromosome 1's points run from x = -2.05 to -2.05 + 0.1 × 40 = 1.95 at z = 2, and the
        // drawn bounds match that span.
        Assert.Equal(-2.05f, bounds.center.x - bounds.extents.x, 2);
        Assert.Equal(1.95f, bounds.center.x + bounds.extents.x, 2);
        Assert.Equal(2f, bounds.center.z, 2);

        host.Run("call Player MoveToCenter");
        // MoveToCenter places the player exactly on the model's bounds centre.
        Assert.True(GameObject.Find("Player").transform.position == bounds.center);

        host.Run("call FileSystem OpenChromosomeMenu", "click 2 SetChromosome", "click 2 SetCurrentModel", "call FileSystemData AskForRendering", "frames 5");
        Assert.Equal("2", Assert.Single(manager.models.Cast<Transform>()).name);
        Assert.EndsWith("2.csv", manager.enabledModel);
        // Chromosome 2 rises 30 steps of 0.07, so its height is 2.1.
        Assert.Equal(30 * 0.07f, manager.currentModelObj.GetComponent<Renderer>().bounds.size.y, 2);
    }

    [Fact]
    public void TheDebugPanelAndTheScaleSettingUseTheShownModel()
    {
        using TestHost host = new TestHost();
        host.Render("1");

        Text debug = TestHost.Find<DebugManager>("DebugManager").debugTxt;
        host.Run("call DebugManager GetChromosomePointsCount");
        Assert.Contains("POINTS COUNT</b>\n41", debug.text);
        host.Run("call DebugManager GetChromosomePointsDistanceAverage");
        // The value is read from the third line of the panel text with invariant culture. The
        // points are 0.1 apart, so the average is 0.1.
        float average = float.Parse(debug.text.Split('\n')[2], System.Globalization.CultureInfo.InvariantCulture);
        Assert.Equal(0.1f, average, 4);

        host.Run("call GenomeManager SetModelScale 3");
        Assert.Equal(3, PlayerPrefs.GetInt("Model Scale"));
        Assert.Equal(3f, TestHost.Find<GV_RenderSystem>("Render System").WorldScale);
        // The model's 4-unit width grows to 12 at scale 3.
        Assert.Equal(3 * 4f, TestHost.Find<GenomeManager>("GenomeManager").currentModelObj.GetComponent<Renderer>().bounds.size.x, 1);
    }

    [Fact]
    public void EveryModelIsReadAheadOfUseAtTheStart()
    {
        using TestHost host = new TestHost();
        host.Run("frames 1");
        // X.csv is deleted after the first frame, yet rendering X still gives its 11 points, so
        // the file was read at startup.
        File.Delete(Path.Combine(Application.dataPath, "Resources", "Genome Database", "Human", "GRCh38", "Cells", "GM12878", "Models", "Models1", "X.csv"));

        host.Render("X");
        Assert.Equal(11, TestHost.Find<GenomeManager>("GenomeManager").enabledModelClass.Points.Count);
    }

    [Fact]
    public void AModelFileIsReadOnceAsItsPoints()
    {
        using TestHost host = new TestHost();
        string file = Path.Combine(host.Folder, "model.csv");
        // Each line holds base pair index, x, y and z, and the blank line yields no point.
        TestHost.Write(file, "0,1.5,-2,3\n\n25000,4,5.25,6");
        GV_Database database = TestHost.Find<GV_Database>("GenomeManager");

        GV_Model model = database.GetModel(file);
        Assert.Equal(new[] { 0, 25000 }, model.Points.Select(p => p.Bp_index));
        Assert.True(model.Points[0].Position == new Vector3(1.5f, -2, 3));
        Assert.True(model.Points[1].Position == new Vector3(4, 5.25f, 6));

        File.Delete(file);
        // With the file gone the same instance comes back, so a model is kept by its path once
        // read.
        Assert.Same(model, database.GetModel(file));
    }

    /// <summary>
    /// Vertices are stored ring after ring, sides per ring, so averaging one ring's slice gives its
    /// centre.
    /// </summary>
    static Vector3 RingCentre(Mesh mesh, int ring, int sides) =>
        mesh.vertices.Skip(ring * sides).Take(sides).Aggregate(Vector3.zero, (a, v) => a + v) / sides;

    [Fact]
    public void TheSplineCutsItsTubeAtStartTAndEndT()
    {
        Vector3[] points = Enumerable.Range(0, 4).Select(i => new Vector3(i, 0, 0)).ToArray();
        GV_Spline spline = new GV_Spline(6, 0.1f);

        // With guides, only the middle segment is drawn: from a quarter to three quarters of it.
        Mesh guided = spline.CreateMesh(points, 4, 0.25f, 0.75f, true, true, 2f);
        // Four subdivisions give 5 rings of 6 vertices and 4 × 6 × 2 × 3 = 144 triangle indices.
        // The 0.2 radius equals the constructor's 0.1 times the last argument, 2.
        Assert.Equal(5 * 6, guided.vertices.Length);
        Assert.Equal(4 * 6 * 6, guided.triangles.Length);
        Assert.True(RingCentre(guided, 0, 6) == new Vector3(1.25f, 0, 0));
        Assert.True(RingCentre(guided, 4, 6) == new Vector3(1.75f, 0, 0));
        Assert.Equal(0.2f, Vector3.Distance(guided.vertices[0], RingCentre(guided, 0, 6)), 4);

        // Without guides all three segments are drawn, cut in the first and the last.
        Mesh whole = spline.CreateMesh(points, 2, 0.5f, 0.5f, false, false, 1f);
        // Two subdivisions over three segments give 7 rings, from half along the first segment at
        // 0.5 to half along the last at 2.5, with centres rising along x.
        Assert.Equal(7 * 6, whole.vertices.Length);
        Assert.True(RingCentre(whole, 0, 6) == new Vector3(0.5f, 0, 0));
        Assert.True(RingCentre(whole, 6, 6) == new Vector3(2.5f, 0, 0));
        float[] along = Enumerable.Range(0, 7).Select(r => RingCentre(whole, r, 6).x).ToArray();
        Assert.Equal(along.OrderBy(x => x), along);
    }
}
