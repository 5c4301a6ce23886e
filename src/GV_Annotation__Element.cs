using UnityEngine;

/// <summary>
/// The region that one annotation band shows.
/// </summary>
public class GV_Annotation__Element : MonoBehaviour
{
    public string Name;
    public string Chr;
    public int Start;
    public int End;
    public float Score;
    public float FormatedScore;
    public float ScoreMin;
    public float ScoreMax;
    public int MergeCount;
}
