/*
 * Describes one chromosome model file together with the names of the species, genome set, cell
 * type and model set it belongs to.
 */
using System;
using UnityEngine;

[Serializable]
public class ModelItem
{
    public string label;
    public string file;
    public string species;
    public string genomeSet;
    public string cellType;
    public string modelSet;
    public string chromosome;

    /// <summary>
    /// The two-argument form leaves the grouping fields and chromosome null.
    /// </summary>
    public ModelItem(string l, string f) {
        this.label = l;
        this.file = f;
    }

    public ModelItem(string l, string f, string s, string g, string ct, string m, string c)
    {
        this.label = l;
        this.file = f;
        this.species = s;
        this.genomeSet = g;
        this.cellType = ct;
        this.modelSet = m;
        this.chromosome = c;
    }

    public string GetFilePath()
    {
        return file;
    }

    /// <summary>
    /// Matches on file path only; a null file throws NullReferenceException.
    /// </summary>
    public bool Equals(ModelItem other)
    {
        return file.Equals(other.file);
    }
}
