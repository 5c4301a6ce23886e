using System;
using System.Collections.Generic;

/// <summary>
/// The cell types of one genome set, keyed by name.
/// </summary>
[Serializable]
public class GenomeSet
{
    public string name;
    public Dictionary<string, CellType> cellTypes;

    public GenomeSet(string n, List<CellType> c)
    {
        name = n;
        Dictionary<string, CellType> items = new Dictionary<string, CellType>();
        foreach (CellType m in c)
        {
            items.Add(m.name, m);
        }

        cellTypes = items;
    }
}
