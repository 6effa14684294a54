/// <summary>
/// One entry of a channel's sort menu.
/// </summary>
public class SortInfo
{
    public string sortKey = string.Empty;
    public string name = string.Empty;
}
