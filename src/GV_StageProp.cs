using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One annotation set drawn over one model: the container of its bands, the bands, and whether
/// they are shown.
/// </summary>
public class GV_StageProp
{
    public string SourceFile;
    public bool Enabled;
    public GameObject Container;
    public List<GameObject> Visuals;
}
