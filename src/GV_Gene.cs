/// <summary>
/// One gene: its name, its strand as direction, and its base-pair range.
/// </summary>
public class GV_Gene
{
    public string Name;
    public string Direction;
    public int Start;
    public int End;
}
