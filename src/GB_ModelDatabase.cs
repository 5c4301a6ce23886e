/*
 * Builds and keeps an in-memory tree of genome data: species, then genome set, cell type, model
 * set and chromosome models, with annotation sets attached at the cell type level. On Awake it
 * scans folders under the project's Resources/Genome Database path, adding a ModelItem for each
 * .csv file. It then attaches an AnnotationItem for each annotation folder whose cell type already
 * has models. AddModel creates any missing levels and then saves the flattened model list through
 * the JsonManager base, and RemoveModel saves after deleting. Lookups index the nested
 * dictionaries directly, so unknown names throw.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

[Serializable]
public class ModelData
{
    /// <summary>
    /// Flat list form of the tree, used as the saved JSON payload; LoadDatabase rebuilds the tree
    /// from it.
    /// </summary>
    public List<ModelItem> modelsList;

    public ModelData(List<ModelItem> db)
    {
        modelsList = db;
    }
}

[Serializable]
public class Species
{
    public string name;
    public Dictionary<string, GenomeSet> genomeSets;

    /// <summary>
    /// Builds the name-keyed dictionary; two genome sets with the same name make Dictionary.Add
    /// throw ArgumentException.
    /// </summary>
    public Species(string n, List<GenomeSet> g)
    {
        name = n;
        Dictionary<string, GenomeSet> items = new Dictionary<string, GenomeSet>();
        foreach (GenomeSet m in g)
        {
            items.Add(m.name, m);
        }

        genomeSets = items;
    }

    /// <summary>
    /// Linear scan over the keys; it gives the same answer as genomeSets.ContainsKey.
    /// </summary>
    public bool ContainsGenomeSet(string genomeSetName)
    {
        foreach (string c in genomeSets.Keys)
        {
            if (c.Equals(genomeSetName))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// A genome set whose name is already present is ignored, not replaced.
    /// </summary>
    public void AddGenomeSet(GenomeSet genomeSet)
    {
        if (!ContainsGenomeSet(genomeSet.name))
        {
            genomeSets.Add(genomeSet.name, genomeSet);
        }
    }

    public void RemoveGenomeSet(string genomeSetName)
    {
        foreach (string c in genomeSets.Keys)
        {
            if (c.Equals(genomeSetName))
            {
                // Returns right after removing, so the loop never continues over a key collection
                // that has just changed, which would throw.
                genomeSets.Remove(genomeSetName);
                return;
            }
        }
    }
}

public class GB_ModelDatabase : JsonManager<ModelData>
{
    public Dictionary<string, Species> database;
    /// <summary>
    /// Chooses between the folder scan and the JSON file in Awake.
    /// </summary>
    bool loadAllFilesFromFolder;

    void Awake()
    {
        loadAllFilesFromFolder = true;

        // Sets the inherited currentDirectory and jsonName before any load or save through the
        // base class runs.
        currentDirectory = Application.dataPath + "/Resources/Genome Database";
        jsonName = "ModelsDatabase.json";

        database = new Dictionary<string, Species>();

        // The flag is set to true just above, so the folder scan is the path taken.
        if (loadAllFilesFromFolder)
        {
            LoadFromFolder();
        }
        else
        {
            LoadDatabase();
        }
    }

    public List<string> GetSpecies()
    {
        List<string> speciesItems = new List<string>();

        print("database count: " + database.Count);

        foreach (string s in database.Keys)
        {
            speciesItems.Add(s);
        }

        return speciesItems;
    }


    /// <summary>
    /// Flattens the tree into one list in dictionary enumeration order; SaveDatabase stores this
    /// list.
    /// </summary>
    public List<ModelItem> GetModels()
    {
        List<ModelItem> models = new List<ModelItem>();

        foreach (string sp in database.Keys)
        {
            foreach (string gn in database[sp].genomeSets.Keys)
            {
                foreach (string ct in database[sp].genomeSets[gn].cellTypes.Keys)
                {
                    foreach (string md in database[sp].genomeSets[gn].cellTypes[ct].modelSets.Keys)
                    {
                        foreach (ModelItem m in database[sp].genomeSets[gn].cellTypes[ct].modelSets[md].models)
                        {
                            models.Add(m);
                        }
                    }
                }
            }
        }



        return models;
    }

    /// <summary>
    /// Returns the first model for the chromosome, or null when the model set has none; a missing
    /// species, genome set, cell type or model set throws KeyNotFoundException.
    /// </summary>
    public ModelItem GetModel(string species, string genomeSet, string cellType, string modelSet, string chromosome)
    {
        foreach (ModelItem model in database[species].genomeSets[genomeSet].cellTypes[cellType].modelSets[modelSet].models)
        {
            if (model.chromosome.Equals(chromosome))
            {
                return model;
            }
        }

        return null;
    }

    public List<AnnotationItem> GetCompatibleAnnotations(ModelItem model)
    {
        List<AnnotationItem> annotations = new List<AnnotationItem>();

        print("model.species " + model.species);
        print("model.genomeSet " + model.genomeSet);

        // Keeps the cell type's annotations whose IsCompatible accepts the model's chromosome; a
        // null model throws at the first print.
        foreach (AnnotationItem an in database[model.species].genomeSets[model.genomeSet].cellTypes[model.cellType].annotations)
        {
            if (an.IsCompatible(model.chromosome))
            {
                annotations.Add(an);
            }
        }

        return annotations;
    }

    /// <summary>
    /// Walks the tree top-down and creates each missing level with an empty child collection, then
    /// adds the model unless its model set already has that chromosome. Every call saves, so
    /// LoadFromFolder and LoadDatabase write the file once per model.
    /// </summary>
    public void AddModel(ModelItem model)
    {
        if (!database.ContainsKey(model.species))
        {
            database.Add(model.species, new Species(model.species, new List<GenomeSet>()));
        }

        if (!database[model.species].genomeSets.ContainsKey(model.genomeSet))
        {
            database[model.species].genomeSets.Add(model.genomeSet, new GenomeSet(model.genomeSet, new List<CellType>()));
            database[model.species].genomeSets[model.genomeSet].name = model.genomeSet;
        }

        if (!database[model.species].genomeSets[model.genomeSet].cellTypes.ContainsKey(model.cellType))
        {
            database[model.species].genomeSets[model.genomeSet].cellTypes.Add(model.cellType, new CellType(model.cellType, new List<ModelSet>()));
            database[model.species].genomeSets[model.genomeSet].cellTypes[model.cellType].name = model.cellType;
        }

        if (!database[model.species].genomeSets[model.genomeSet].cellTypes[model.cellType].modelSets.ContainsKey(model.modelSet))
        {
            database[model.species].genomeSets[model.genomeSet].cellTypes[model.cellType].modelSets.Add(model.modelSet, new ModelSet(model.genomeSet, new List<ModelItem>()));
            database[model.species].genomeSets[model.genomeSet].cellTypes[model.cellType].modelSets[model.modelSet].name = model.modelSet;
        }

        database[model.species].genomeSets[model.genomeSet].cellTypes[model.cellType].modelSets[model.modelSet].AddChromosome(model);

        SaveDatabase();
    }

    public void RemoveModel(ModelItem model)
    {
        // Removes and saves only when every level down to the model set exists; otherwise nothing
        // changes and nothing is written.
        if (database.ContainsKey(model.species) && database[model.species].ContainsGenomeSet(model.genomeSet) && database[model.species].genomeSets[model.genomeSet].cellTypes.ContainsKey(model.cellType) && database[model.species].genomeSets[model.genomeSet].cellTypes[model.cellType].ContainsModelSet(model.modelSet))
        {
            database[model.species].genomeSets[model.genomeSet].cellTypes[model.cellType].modelSets[model.modelSet].RemoveChromosome(model.chromosome);
            SaveDatabase();
        }
    }

    void SaveDatabase()
    {
        SaveData(new ModelData(GetModels()));
    }

    void LoadDatabase()
    {
        List<ModelItem> models = LoadData().modelsList;

        // The tree is replaced before the saved models are re-added through AddModel, which
        // rebuilds every level.
        database = new Dictionary<string, Species>();
        foreach (ModelItem m in models)
        {
            AddModel(m);
        }
    }

    void LoadFromFolder()
    {
        //load models
        string basePath = Application.dataPath + "/Resources/Genome Database";
        // Expected layout is species/genome set/Cells/cell type/Models/model set/<chromosome>.csv,
        // plus cell type/Annotations/<set>/. Directory.GetDirectories throws if a Cells, Models or
        // Annotations folder is missing.
        string[] speciesDirectories = Directory.GetDirectories(basePath);

        foreach (string spDirPath in speciesDirectories)
        {
            string[] genomeSetDirectories = Directory.GetDirectories(spDirPath);
            foreach (string gnDirPath in genomeSetDirectories)
            {
                string[] cellTypeDirectories = Directory.GetDirectories(gnDirPath + "/Cells");
                foreach (string ctDirPath in cellTypeDirectories)
                {
                    string[] modelSetDirectories = Directory.GetDirectories(ctDirPath + "/Models");
                    foreach (string mdDirPath in modelSetDirectories)
                    {
                        string[] models = Directory.GetFiles(mdDirPath);

                        foreach (string mdPath in models)
                        {
                            // The extension check is case-sensitive, so a .CSV file is skipped.
                            if (Path.GetExtension(mdPath).Equals(".csv"))
                            {
                                // The chromosome name and the label are the file name without its
                                // extension, for example "chr1.csv" gives "chr1"; the other keys
                                // are the enclosing folder names.
                                string chr = Path.GetFileNameWithoutExtension(mdPath);

                                string label = chr;
                                string species = Path.GetFileName(spDirPath);
                                string genomeSet = Path.GetFileName(gnDirPath);
                                string cellType = Path.GetFileName(ctDirPath);
                                string modelSet = Path.GetFileName(mdDirPath);

                                ModelItem item = new ModelItem(label, mdPath, species, genomeSet, cellType, modelSet, chr);


                                AddModel(item);
                            }
                        }
                    }
                }
            }
        }


        // Annotations are read in a second pass, so every cell type created by the model pass
        // exists before annotations are attached.
        foreach (string spDirPath in speciesDirectories)
        {
            string[] genomeSetDirectories = Directory.GetDirectories(spDirPath);
            foreach (string gnDirPath in genomeSetDirectories)
            {
                string[] cellTypeDirectories = Directory.GetDirectories(gnDirPath + "/Cells");
                foreach (string ctDirPath in cellTypeDirectories)
                {
                    string[] annotationSetDirectories = Directory.GetDirectories(ctDirPath + "/Annotations");
                    foreach (string anDirPath in annotationSetDirectories)
                    {
                        string name = Path.GetFileName(anDirPath);
                        // The annotation's file is a .bed beside the folder; for example, folder
                        // "Annotations/Genes" gives "Annotations/Genes.bed".
                        string file = anDirPath + ".bed";


                        List<string> compatibleChromosomes = new List<string>();


                        string[] annotations = Directory.GetFiles(anDirPath);
                        foreach (string anPath in annotations)
                        {
                            if (Path.GetExtension(anPath).Equals(".bed"))
                            {
                                // Drops the first three characters of the file name, so
                                // "chr12.bed" gives "12"; a name shorter than three characters
                                // makes Substring throw ArgumentOutOfRangeException.
                                string chr = Path.GetFileNameWithoutExtension(anPath).Substring(3);
                                compatibleChromosomes.Add(Path.GetFileNameWithoutExtension(chr));
                            }
                        }

                        AnnotationItem item = new AnnotationItem(name, file, compatibleChromosomes);

                        string speciesKey = Path.GetFileName(spDirPath);
                        string genomeSetKey = Path.GetFileName(gnDirPath);
                        string cellTypeKey = Path.GetFileName(ctDirPath);
                        // A cell type with no models has no key from the model pass, so its
                        // annotations are left out.
                        if (!database.ContainsKey(speciesKey) || !database[speciesKey].genomeSets.ContainsKey(genomeSetKey) || !database[speciesKey].genomeSets[genomeSetKey].cellTypes.ContainsKey(cellTypeKey)) continue;
                        database[speciesKey].genomeSets[genomeSetKey].cellTypes[cellTypeKey].annotations.Add(item);
                    }
                }
            }
        }
    }


    // for debugging purposes only
    public string PrintDatabase()
    {
        // Builds one indented text listing of every level, with each model's chromosome, label and
        // path followed by the cell type's annotations, then both logs and returns it.
        string res = "-----Models Database-----";
        res += "\n";

        foreach (String sp in database.Keys)
        {
            res += ">" + sp + " species:";
            res += "\n";

            foreach (String gn in database[sp].genomeSets.Keys)
            {
                res += "->" + gn + " genomeSet:";
                res += "\n";

                foreach (String ct in database[sp].genomeSets[gn].cellTypes.Keys)
                {
                    res += "-->" + ct + " cellType:";
                    res += "\n";

                    foreach (String md in database[sp].genomeSets[gn].cellTypes[ct].modelSets.Keys)
                    {
                        res += "--->" + md + " model set:";
                        res += "\n";

                        foreach (ModelItem m in database[sp].genomeSets[gn].cellTypes[ct].modelSets[md].models)
                        {
                            res += "---->Chromosome: " + m.chromosome;
                            res += "\n";

                            res += "----->Label: " + m.label;
                            res += "\n";

                            res += "----->File path: " + m.file;
                            res += "\n";
                        }

                        res += "\n";
                    }

                    res += "---> Annotations:";
                    res += "\n";

                    foreach (AnnotationItem n in database[sp].genomeSets[gn].cellTypes[ct].annotations)
                    {
                        res += "---->" + n.name;
                        res += "\n";
                    }

                    res += "\n";
                    res += "\n";
                }
            }
        }

        Debug.Log(res);
        return res;
    }
}
