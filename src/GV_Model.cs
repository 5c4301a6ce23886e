using System.Collections.Generic;

/// <summary>
/// A chromosome model: its points, ascending by base pair.
/// </summary>
public class GV_Model
{
    public List<GV_DataPoint> Points = new List<GV_DataPoint>();
}
