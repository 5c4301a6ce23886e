/*
 * Checks the model catalogue: it is built from the folder tree under Genome Database, written to
 * ModelsDatabase.json and read back, with annotation tracks hung on their cell types in a second
 * pass. Other tests add and remove models through GB_ModelDatabase and walk the file-system menus
 * from species down to chromosome, reading the menus' text through TestHost's show command.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class CatalogueTests
{
    static string Json(TestHost host) =>
        File.ReadAllText(Path.Combine(Application.dataPath, "Resources", "Genome Database", "ModelsDatabase.json"));

    [Fact]
    public void TheCatalogueIsBuiltFromTheFolderTreeAndWrittenAsJson()
    {
        using TestHost host = new TestHost();
        // A cell type with a track but no models yet is left out, and the rest still loads.
        string hela = Path.Combine(Application.dataPath, "Resources", "Genome Database", "Human", "GRCh38", "Cells", "HeLa");
        // HeLa gets an empty Models folder and one track, so it has tracks but no models.
        Directory.CreateDirectory(Path.Combine(hela, "Models"));
        TestHost.Write(Path.Combine(hela, "Annotations", "Peaks", "chr1.bed"), "chr1\t1\t2");
        host.Start("GenomeBrowser");
        // PrintDatabase writes the tree to the log, species lines starting with > and chromosome
        // lines with ---->.
        host.Run("call FileSystemData PrintDatabase");
        Assert.DoesNotContain("Exception", host.Log);

        Assert.Contains(">Human species:", host.Log);
        Assert.Contains("---->Chromosome: X", host.Log);
        Assert.Equal(7, JsonUtility.FromJson<ModelData>(Json(host)).modelsList.Count);

        // The second pass hangs each track on its cell type, with the chromosomes of its split files.
        Dictionary<string, Species> database = TestHost.Find<GB_ModelDatabase>("FileSystemData").database;
        List<AnnotationItem> tracks = database["Human"].genomeSets["GRCh38"].cellTypes["GM12878"].annotations;
        // Islands has files for chromosomes 1 and 2, so it lists both; they are sorted because
        // their order is not fixed here.
        Assert.Equal(new[] { "1", "2" }, tracks.Single(t => t.name == "Islands").chromosomes.OrderBy(c => c));
        Assert.Equal(new[] { "1" }, tracks.Single(t => t.name == "Peaks").chromosomes);
        // A cell type without tracks keeps an empty list rather than none.
        Assert.Empty(database["Human"].genomeSets["GRCh38"].cellTypes["K562"].annotations);
        Assert.False(database["Human"].genomeSets["GRCh38"].cellTypes.ContainsKey("HeLa"));
    }

    [Fact]
    public void AddingAndRemovingModelsRewritesTheJson()
    {
        using TestHost host = new TestHost();
        GB_ModelDatabase database = TestHost.Find<GB_ModelDatabase>("FileSystemData");
        new GameObject("Models Database Test").AddComponent<ModelsDatabaseTest>().modelDatabase = database;
        // One frame lets the new component run; afterwards the saved list holds 13 models.
        host.Run("frames 1");

        List<ModelItem> saved = database.LoadData().modelsList;
        Assert.Equal(13, saved.Count);
        Assert.Contains(saved, m => m.species == "species1" && m.modelSet == "modelSet2" && m.chromosome == "chromosome1.2");
        Assert.Equal(2, database.database["species1"].genomeSets["genomeSet1"].cellTypes["celltype1"].modelSets.Count);

        database.RemoveModel(new ModelItem("label2", "file2", "species2", "genomeSet2", "celltype1", "modelSet2", "chromosome2"));
        // A model of a species that is not in the catalogue is removed without error and changes
        // nothing: the count only drops from 13 to 12.
        database.RemoveModel(new ModelItem("x", "x", "nobody", "genomeSet2", "celltype1", "modelSet2", "chromosome2"));
        Assert.DoesNotContain(database.LoadData().modelsList, m => m.species == "species2");
        Assert.Equal(12, database.LoadData().modelsList.Count);
    }

    [Fact]
    public void SelectingAGenomeWalksDownTheLevels()
    {
        using TestHost host = new TestHost();
        host.Run("frames 70", "call \"Main Menu\" switchMenu FileSystem");
        string status = host.Run("show Status");
        Assert.Contains("Info: 2 Species available", status);
        Assert.Contains("Species: Select a species", status);
        Assert.Contains("Chromosome: Select a chromosome", status);

        // Before a model set is chosen the chromosome menu is locked and offers no enabled
        // entries.
        string locked = host.Run("call FileSystem OpenChromosomeMenu", "show \"Chromosome Menu\"");
        Assert.Contains("Info: No Model Set has been selected", locked);
        Assert.Contains("Locked", locked);
        Assert.DoesNotContain("Enabled", locked);

        // Choose leads down to chromosome 10; the status below shows Human and Models1 chosen
        // above it.
        host.Choose("10");
        string chromosomes = host.Run("show \"Chromosome Menu\"");
        Assert.Contains("Info: 4 Chromosomes available", chromosomes);
        string[] labels = chromosomes.Split('\n').Where(l => l.Contains("Label:")).Select(l => l.Split(':')[1].Trim()).ToArray();
        // Chromosomes come in natural order, so 10 follows 2 rather than 1 as text order would
        // have it.
        Assert.Equal(new[] { "1", "2", "10", "X" }, labels);
        // Only the chosen entry is highlighted.
        Assert.Single(chromosomes.Split('\n'), l => l.Trim() == "Dot");
        // \s+ lets the Dot stand on the line before the chosen label.
        Assert.Matches(@"Dot\s+Label: 10", chromosomes);

        string cellTypes = host.Run("call FileSystem OpenCellTypeMenu", "show \"Cell Type Menu\"");
        Assert.Matches(@"GM12878[\s\S]*K562", cellTypes);

        status = host.Run("call Menus switchMenu Status", "show Status");
        Assert.Contains("Species: Human", status);
        Assert.Contains("Model Set: Models1", status);
        Assert.Contains("Chromosome: 10", status);

        string annotations = host.Run("call FileSystem OpenAnnotationMenu", "show \"Annotation Menu\"");
        // Chromosome 10 has no tracks; chromosome 2 offers Islands, while Peaks, which only covers
        // chromosome 1, is not listed.
        Assert.Contains("Info: 0 Annotations available", annotations);
        host.Run("call FileSystem OpenChromosomeMenu", "click 2 SetChromosome", "click 2 SetCurrentModel");
        annotations = host.Run("call FileSystem OpenAnnotationMenu", "show \"Annotation Menu\"");
        Assert.Contains("Label: Islands", annotations);
        Assert.DoesNotContain("Peaks", annotations);
    }

    [Fact]
    public void ChoosingALevelClearsTheLevelsBelowIt()
    {
        using TestHost host = new TestHost();
        host.Choose("1");
        GB_ManageModelData data = TestHost.Find<GB_ManageModelData>("FileSystemData");

        host.Run("call FileSystem OpenModelSetMenu", "click Models2 SetModelSet");
        // Choosing a model set keeps the cell type above and clears the chromosome below.
        Assert.Equal(("GM12878", "Models2", null), (data.currentCellType, data.currentModelSet, data.currentChromosome));

        host.Run("call FileSystem OpenSpeciesMenu", "click Mouse SetSpecies");
        Assert.Equal("Mouse", data.currentSpecies);
        Assert.All(new[] { data.currentGenomeSet, data.currentCellType, data.currentModelSet, data.currentChromosome, data.currentAnnotation }, Assert.Null);
        string genomeSets = host.Run("call FileSystem OpenGenomeSetMenu", "show \"Genome Set Menu\"");
        Assert.Contains("Label: mm10", genomeSets);
        // The genome set menu now lists Mouse's sets only.
        Assert.DoesNotContain("GRCh38", genomeSets);
    }
}
