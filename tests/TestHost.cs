using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One start of the host in a fresh folder with its own data: the scene is loaded as the host loads
/// it and commands run as a user types them. The log is kept for the test to read.
/// </summary>
public sealed class TestHost : IDisposable
{
    public readonly string Folder = Path.Combine(Path.GetTempPath(), "genome-browser-" + Guid.NewGuid().ToString("N"));
    readonly StringWriter log = new StringWriter();
    readonly TextWriter previousError = Console.Error;

    public TestHost(string scene = "GenomeBrowser")
    {
        Application.dataPath = Path.Combine(Folder, "Assets");
        WriteData(Application.dataPath);
        Console.SetError(log);
        Start(scene);
    }

    public string Log => log.ToString();

    /// <summary>A new start of the program, reading the preferences that the last one saved.</summary>
    public void Start(string scene)
    {
        Engine.Reset();
        Engine.RealTime = false;
        Engine.Scenes = Scenes.All;
        PlayerPrefs.FilePath = Path.Combine(Folder, "PlayerPrefs.json");
        Engine.LoadScene(scene);
    }

    /// <summary>Runs the commands and returns what they printed.</summary>
    public string Run(params string[] commands)
    {
        StringWriter output = new StringWriter();
        foreach (string command in commands) Commands.Run(command, output);
        return output.ToString();
    }

    /// <summary>Runs frames until the condition holds, giving work on other threads time to end.</summary>
    public static void FramesUntil(Func<bool> condition)
    {
        for (int i = 0; i < 2000 && !condition(); i++)
        {
            System.Threading.Thread.Sleep(2);
            Engine.Frame();
        }
    }

    public static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();

    /// <summary>Waits for the menu to open, then picks Human > GRCh38 > GM12878 > Models1 > the chromosome.</summary>
    public void Choose(string chromosome)
    {
        Run("frames 70", "call \"Main Menu\" switchMenu FileSystem",
            "call FileSystem OpenSpeciesMenu", "click Human SetSpecies",
            "call FileSystem OpenGenomeSetMenu", "click GRCh38 SetGenomeSet",
            "call FileSystem OpenCellTypeMenu", "click GM12878 SetCellType",
            "call FileSystem OpenModelSetMenu", "click Models1 SetModelSet",
            "call FileSystem OpenChromosomeMenu", $"click {chromosome} SetChromosome", $"click {chromosome} SetCurrentModel");
    }

    public void Render(string chromosome)
    {
        Choose(chromosome);
        Run("call FileSystemData AskForRendering", "frames 10");
    }

    /// <summary>
    /// Two species; GM12878 with two model sets, chromosomes 1, 2, X and 10, a track on 1 and 2 and
    /// one on 1 only; chromosome 1 runs along x at z = 2, crossing the screen's centre between its
    /// 21st and 22nd points (base pairs 500000 and 525000); the screenshot folder, empty, as it ships.
    /// </summary>
    static void WriteData(string assets)
    {
        string cells = Path.Combine(assets, "Resources", "Genome Database", "Human", "GRCh38", "Cells");
        Model(Path.Combine(cells, "GM12878", "Models", "Models1", "1.csv"), 41, i => new Vector3(-2.05f + 0.1f * i, 0, 2));
        Model(Path.Combine(cells, "GM12878", "Models", "Models1", "2.csv"), 31, i => new Vector3(0, -1 + 0.07f * i, 2.5f));
        Model(Path.Combine(cells, "GM12878", "Models", "Models1", "X.csv"), 11, i => new Vector3(0.1f * i, 1, 3));
        Model(Path.Combine(cells, "GM12878", "Models", "Models1", "10.csv"), 11, i => new Vector3(0.1f * i, -1, 3));
        Model(Path.Combine(cells, "GM12878", "Models", "Models2", "1.csv"), 11, i => new Vector3(0.1f * i, 0, 4));
        Model(Path.Combine(cells, "K562", "Models", "Models1", "1.csv"), 11, i => new Vector3(0.1f * i, 0, 5));
        Model(Path.Combine(assets, "Resources", "Genome Database", "Mouse", "mm10", "Cells", "ES", "Models", "Models1", "1.csv"), 11, i => new Vector3(0.1f * i, 0, 6));
        Directory.CreateDirectory(Path.Combine(cells, "K562", "Annotations"));
        Directory.CreateDirectory(Path.Combine(assets, "Resources", "Genome Database", "Mouse", "mm10", "Cells", "ES", "Annotations"));
        Directory.CreateDirectory(Path.Combine(assets, "Resources", "Screenshots"));

        string annotations = Path.Combine(cells, "GM12878", "Annotations");
        Write(Path.Combine(annotations, "Islands.bed"), "chr1\t100000\t150000\tI1\t2\nchr2\t50000\t90000\tI2\t4");
        Write(Path.Combine(annotations, "Islands", "chr1.bed"), "chr1\t100000\t150000\tI1\t2\nchr1\t300000\t320000\tI3\t10\nchr1\t700000\t760000\tI4\t6");
        Write(Path.Combine(annotations, "Islands", "chr2.bed"), "chr2\t50000\t90000\tI2\t4");
        Write(Path.Combine(annotations, "Peaks.bed"), "chr1\t200000\t260000\tP1");
        Write(Path.Combine(annotations, "Peaks", "chr1.bed"), "chr1\t200000\t260000\tP1");

        Write(Path.Combine(assets, "Resources", "Genes", "GRCh38.bed"), string.Join("\n",
            "chr1\t10000\t40000\tFAR\t0\t+", "chr1\t440000\t462500\tLEFT_EDGE\t0\t-", "chr1\t500000\t520000\tMIDDLE\t0\t+",
            "chr1\t562500\t600000\tRIGHT_EDGE\t0\t+", "chr1\t562600\t570000\tOUTSIDE\t0\t-", "chr2\t480000\t520000\tOTHER_CHROMOSOME\t0\t+"));
    }

    static void Model(string file, int count, Func<int, Vector3> position) =>
        Write(file, string.Join("\n", Enumerable.Range(0, count).Select(i =>
            string.Format(CultureInfo.InvariantCulture, "{0},{1},{2},{3}", 25000 * i, position(i).x, position(i).y, position(i).z))));

    public static void Write(string file, string text)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(file));
        File.WriteAllText(file, text + "\n");
    }

    public void Dispose()
    {
        Engine.Reset();
        Console.SetError(previousError);
        Directory.Delete(Folder, true);
    }
}
