/// <summary>
/// Whether the player help has been shown in this run, for flat and for 360 movies.
/// </summary>
public class FirstStartVo
{
    public bool help2D;
    public bool help360;
}
