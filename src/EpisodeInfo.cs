/// <summary>
/// One episode of an episodic movie, as listed in its detail.
/// </summary>
public class EpisodeInfo
{
    public string name = string.Empty;
    public bool vipFlag;
}
