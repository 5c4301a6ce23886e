using UnityEngine;

/// <summary>
/// One point of a chromosome model: its place in space and its base-pair index.
/// </summary>
public class GV_DataPoint
{
    public Vector3 Position;
    public int Bp_index;
}
