using System.Collections.Generic;

/// <summary>
/// The list of one tab (for one sort key): the items loaded so far and the page shown.
/// </summary>
public class TabInfo
{
    public string tabId = string.Empty;
    public string pageTemplate = SystemConfig.HTPage;
    // -1 until the tab has been loaded once.
    public int totalCount = -1;
    public int totalPage;
    // Pages covered by the items already loaded.
    public int displayablePage;
    // 1-based page shown.
    public int displayIndex = 1;
    public List<MovieVo> data = new List<MovieVo>();
    // For a topic tab: the topic id to load it by.
    public string topicID = string.Empty;

    /// <summary>
    /// Empties the list before it is rebuilt; the page shown is kept.
    /// </summary>
    public void ResetTabInfo()
    {
        data.Clear();
        totalCount = 0;
        totalPage = 0;
        displayablePage = 0;
    }
}
