/// <summary>
/// The stretch of a model file between two consecutive points.
/// </summary>
public class GV_Segment
{
    public string sourceFile;
    public GV_DataPoint start;
    public GV_DataPoint end;
}
