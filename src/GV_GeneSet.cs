using System.Collections.Generic;
using System.IO;

/// <summary>
/// The genes of one chromosome, read from a gene file: tab-separated chrom, start, end, name,
/// score and strand.
/// </summary>
public class GV_GeneSet
{
    List<GV_Gene> genes = new List<GV_Gene>();

    public GV_GeneSet(string file, string chromosome)
    {
        foreach (string line in File.ReadAllLines(file))
        {
            string[] columns = line.Split('\t');
            if (columns.Length >= 6 && columns[0] == chromosome)
            {
                genes.Add(new GV_Gene { Start = int.Parse(columns[1]), End = int.Parse(columns[2]), Name = columns[3], Direction = columns[5] });
            }
        }
    }

    /// <summary>
    /// The genes that overlap start..end; a gene that touches either end counts.
    /// </summary>
    public List<GV_Gene> Query(int start, int end)
    {
        return genes.FindAll(g => g.Start <= end && g.End >= start);
    }
}
