using System;
using System.Collections.Generic;

/// <summary>
/// One annotation track: its name, its file, and the chromosomes its split files cover.
/// </summary>
[Serializable]
public class AnnotationItem
{
    public string name;
    public string file;
    public List<string> chromosomes;

    public AnnotationItem(string n, string f, List<string> c)
    {
        name = n;
        file = f;
        chromosomes = c;
    }

    public bool IsCompatible(string chromosome)
    {
        return chromosomes.Contains(chromosome);
    }
}
