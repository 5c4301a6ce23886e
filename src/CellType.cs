using System;
using System.Collections.Generic;

/// <summary>
/// The model sets of one cell type, keyed by name, and the annotation tracks of that cell type.
/// </summary>
[Serializable]
public class CellType
{
    public string name;
    public Dictionary<string, ModelSet> modelSets;
    public List<AnnotationItem> annotations = new List<AnnotationItem>();

    public CellType(string n, List<ModelSet> m)
    {
        name = n;
        Dictionary<string, ModelSet> items = new Dictionary<string, ModelSet>();
        foreach (ModelSet s in m)
        {
            items.Add(s.name, s);
        }

        modelSets = items;
    }

    public bool ContainsModelSet(string modelSetName)
    {
        return modelSets.ContainsKey(modelSetName);
    }
}
