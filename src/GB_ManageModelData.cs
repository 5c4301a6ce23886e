/*
 * Holds the user's current genome selection as a chain of names: species, genome set, cell type,
 * model set, chromosome and annotation. It answers list and count queries against GB_ModelDatabase
 * for the current level. Each Set method stores its level and clears every level below it, so a
 * later getter never reads a stale lower choice. Getters that use the current selections index
 * nested dictionaries directly, so every level above them must be set and present. Rendering
 * requests go through AskForRendering and AskForAnnotationRendering once a chromosome or
 * annotation is chosen.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GenomeBrowser;

public class GB_ManageModelData : MonoBehaviour
{
    public GB_ModelDatabase modelDatabase;

    public ModelItem currentModel;
    public AnnotationItem currentAnnotationItem;
    List<AnnotationItem> currentAnnotationItems;

    public bool renderModel;
    public bool renderAnnotation;

    public string currentSpecies;
    public string currentGenomeSet;
    public string currentCellType;
    public string currentModelSet;
    public string currentChromosome;

    public string currentAnnotation;
    public string[] currentAnnotations;

    public bool enableAddMode;
    public GameObject[] enableAddOnObj;
    public GameObject[] enableAddOffObj;

    /// <summary>
    /// Setup counts as complete once a non-empty chromosome is chosen; the earlier levels are not
    /// checked here.
    /// </summary>
    public bool GenomeSetupComplete()
    {
        if (currentChromosome == null || currentChromosome == "")
        {
            return false;
        }

        return true;
    }

    void Start()
    {
        // For objects present at scene load this runs after GB_ModelDatabase.Awake, so the
        // database printed here is already filled.
        EnableAddFeature();
        InitializeVariables();
        modelDatabase.PrintDatabase();
    }

    /// <summary>
    /// With add mode off, this hides every enableAddOnObj and shows every enableAddOffObj; with add
    /// mode on, it leaves both arrays as set in the scene.
    /// </summary>
    void EnableAddFeature()
    {
        if (!enableAddMode)
        {
            // setup rendering options
            for (int i = 0; i < enableAddOnObj.Length; i++)
            {
                enableAddOnObj[i].SetActive(false);
            }
            for (int i = 0; i < enableAddOffObj.Length; i++)
            {
                enableAddOffObj[i].SetActive(true);
            }
        }
    }

    void InitializeVariables()
    {
        renderModel = false;

        currentSpecies = null;
        currentGenomeSet = null;
        currentCellType = null;
        currentModelSet = null;
        currentChromosome = null;
        currentAnnotation = null;
    }


    public List<string> GetSpecies()
    {
        return modelDatabase.GetSpecies();
    }

    /// <summary>
    /// Choosing a species clears genome set, cell type, model set, chromosome and annotation; the
    /// other setters follow the same pattern for their lower levels.
    /// </summary>
    public void SetSpecies(string species)
    {
        print("-- " + species);
        currentSpecies = species;

        currentGenomeSet = null;
        currentCellType = null;
        currentModelSet = null;
        currentChromosome = null;
        currentAnnotation = null;
    }

    public int GetNumberOfSpecies()
    {
        return modelDatabase.database.Count;
    }


    public List<string> GetGenomeSets()
    {
        List<string> genomeSets = new List<string>();
        // Indexing with a null currentSpecies throws ArgumentNullException, and a name not in the
        // database throws KeyNotFoundException.
        foreach (string genomeSet in modelDatabase.database[currentSpecies].genomeSets.Keys)
        {
            genomeSets.Add(genomeSet);
        }

        return genomeSets;
    }

    public void SetGenomeSet(string genomeSet)
    {
        print("-- " + genomeSet);
        currentGenomeSet = genomeSet;

        currentCellType = null;
        currentModelSet = null;
        currentChromosome = null;
        currentAnnotation = null;
    }

    public int GetNumberOfGenomeSets(string species)
    {
        return modelDatabase.database[species].genomeSets.Count;
    }


    public List<string> GetCellTypes()
    {
        List<string> cellTypes = new List<string>();
        foreach (string cellType in modelDatabase.database[currentSpecies].genomeSets[currentGenomeSet].cellTypes.Keys)
        {
            cellTypes.Add(cellType);
        }

        return cellTypes;
    }

    public void SetCellType(string cellType)
    {
        print("-- " + cellType);
        currentCellType = cellType;

        currentModelSet = null;
        currentChromosome = null;
        currentAnnotation = null;
    }

    public int GetNumberOfCellTypes(string species, string genomeSet)
    {
        return modelDatabase.database[species].genomeSets[genomeSet].cellTypes.Count;
    }

    public List<string> GetModelSets()
    {
        List<string> modelSets = new List<string>();
        foreach (string modelSet in modelDatabase.database[currentSpecies].genomeSets[currentGenomeSet].cellTypes[currentCellType].modelSets.Keys)
        {
            modelSets.Add(modelSet);
        }

        return modelSets;
    }

    public void SetModelSet(string modelSet)
    {
        print("-- " + modelSet);
        currentModelSet = modelSet;

        currentChromosome = null;
        currentAnnotation = null;
    }

    public int GetNumberOfModelSets(string species, string genomeSet, string cellType)
    {
        return modelDatabase.database[species].genomeSets[genomeSet].cellTypes[cellType].modelSets.Count;
    }

    public void AddModel(ModelItem model)
    {
        modelDatabase.AddModel(model);
    }

    public void RemoveModel(ModelItem model)
    {
        modelDatabase.RemoveModel(model);
    }

    public void SetCurrentModel()
    {
        // Takes the first model whose chromosome equals currentChromosome; if none matches,
        // currentModel keeps its previous value.
        foreach (ModelItem model in modelDatabase.database[currentSpecies].genomeSets[currentGenomeSet].cellTypes[currentCellType].modelSets[currentModelSet].models)
        {
            if (model.chromosome.Equals(currentChromosome))
            {
                currentModel = model;
                break;
            }
        }
    }

    public List<string> GetChromosomes()
    {
        List<string> chromosomes = new List<string>();
        foreach (ModelItem model in modelDatabase.database[currentSpecies].genomeSets[currentGenomeSet].cellTypes[currentCellType].modelSets[currentModelSet].models)
        {
            chromosomes.Add(model.chromosome);
        }

        return chromosomes;
    }

    public void SetChromosome(string chromosome)
    {
        print("-- " + chromosome);
        currentChromosome = chromosome;

        currentAnnotation = null;
    }

    public int GetNumberOfChromosomes(string species, string genomeSet, string cellType, string modelSet)
    {
        return modelDatabase.database[species].genomeSets[genomeSet].cellTypes[cellType].modelSets[modelSet].models.Count;
    }

    public void SetAnnotation(string annotation)
    {
        // Unlike the other setters, this clears nothing, since annotation is the last level.
        this.currentAnnotation = annotation;
    }

    public List<string> GetAnnotations()
    {
        List<string> annotations = new List<string>();
        // Names come from annotations compatible with currentModel's chromosome, so
        // SetCurrentModel must have run for the current chromosome.
        foreach (AnnotationItem an in modelDatabase.GetCompatibleAnnotations(currentModel))
        {
            annotations.Add(an.name);
        }

        return annotations;
    }

    public void SetCurrentAnnotationItem()
    {
        // Searches all annotations of the cell type, not only the compatible ones. There is no
        // break, so if two share a name the last one wins, and with no match the previous item
        // stays.
        foreach (AnnotationItem an in modelDatabase.database[currentSpecies].genomeSets[currentGenomeSet].cellTypes[currentCellType].annotations)
        {
            if (an.name.Equals(currentAnnotation))
            {
                Debug.Log("SetCurrentAnnotationItem() " + currentAnnotation);
                currentAnnotationItem = an;
            }
        }
    }

    public int GetNumberOfAnnotations()
    {
        // Looks the model up from the stored selections; if no model has currentChromosome,
        // GetModel returns null and the compatibility query then throws NullReferenceException.
        return modelDatabase.GetCompatibleAnnotations(modelDatabase.GetModel(currentSpecies, currentGenomeSet, currentCellType, currentModelSet, currentChromosome)).Count;
    }

    public int GetNumberOfAnnotations(string species, string genomeSet, string cellType, string modelSet, string chromosome)
    {
        return modelDatabase.GetCompatibleAnnotations(modelDatabase.GetModel(species, genomeSet, cellType, modelSet, chromosome)).Count;
    }

    public void AskForRendering()
    {
        // skip while a genome is still loading
        if (GenomeManager.Instance.LoadingManager.IsLoading())
        {
            return;
        }

        // The model is rendered only when a chromosome is chosen, while gene visuals are switched
        // off on every call that gets past the loading check.
        if (currentChromosome != null)
        {
            GameObject.Find("ModelVisuals").GetComponent<GenomeBrowser.GV_ModelVisuals>().RenderModel();
        }

        GameObject.Find("GeneVisuals").GetComponent<GV_GeneVisuals>().ToggleOff();
    }

    public void AskForAnnotationRendering()
    {
        if (currentAnnotation != null)
        {
            // Only raises the renderAnnotation flag; currentAnnotationItem must already be set, or
            // the log line throws.
            renderAnnotation = true;
            Debug.Log("Asking for annotation rendering: " + currentAnnotationItem.name);
        }
    }
}
