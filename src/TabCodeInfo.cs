/// <summary>
/// A category (tab) or sub-category as the category list describes it.
/// </summary>
public class TabCodeInfo
{
    public string code = string.Empty;
    public string name = string.Empty;
    public string template = string.Empty;
    public string bitrate = string.Empty;
    public string icon = string.Empty;
    public string copyRight = string.Empty;
}
