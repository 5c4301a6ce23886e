/*
 * Blank lines are skipped and numbers use the invariant culture, so decimals need a point under
 * any locale. A repeated path returns the same GV_Model object, so edits to its Points reach every
 * later caller.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

/// <summary>
/// Reads chromosome model files, one "bp_index,x,y,z" point a line, and keeps each file once read.
/// </summary>
public class GV_Database : MonoBehaviour
{
    Dictionary<string, GV_Model> models = new Dictionary<string, GV_Model>();

    public GV_Model GetModel(string file)
    {
        if (!models.TryGetValue(file, out GV_Model model))
        {
            model = new GV_Model();
            foreach (string line in File.ReadAllLines(file))
            {
                if (line.Trim() == "")
                {
                    continue;
                }

                string[] columns = line.Split(',');
                GV_DataPoint point = new GV_DataPoint();
                point.Bp_index = int.Parse(columns[0], CultureInfo.InvariantCulture);
                point.Position = new Vector3(float.Parse(columns[1], CultureInfo.InvariantCulture), float.Parse(columns[2], CultureInfo.InvariantCulture), float.Parse(columns[3], CultureInfo.InvariantCulture));
                model.Points.Add(point);
            }

            // A line that fails to parse throws before this Add, so a bad file is not cached and
            // is read again on the next call.
            models.Add(file, model);
        }

        return model;
    }
}
