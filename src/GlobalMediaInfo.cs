using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The catalogue held in memory: tabs and their menus, the item lists per tab and sort key, and
/// the movie details.
/// </summary>
public class GlobalMediaInfo
{
    private static GlobalMediaInfo instance;

    private string[] tabCodes = new string[0];
    private Dictionary<string, TabCodeInfo> tabCodeInfos = new Dictionary<string, TabCodeInfo>();
    // Sub-category -> its top-level category.
    private Dictionary<string, string> pCodes = new Dictionary<string, string>();
    private Dictionary<string, List<TabCodeInfo>> secondMenus = new Dictionary<string, List<TabCodeInfo>>();
    private Dictionary<string, List<SortInfo>> sortMenus = new Dictionary<string, List<SortInfo>>();
    private Dictionary<string, string> selectedSecondMenus = new Dictionary<string, string>();
    private Dictionary<string, string> selectedSortMenus = new Dictionary<string, string>();
    // Tab code -> sort key -> list.
    private Dictionary<string, Dictionary<string, TabInfo>> tabInfos = new Dictionary<string, Dictionary<string, TabInfo>>();
    // Movie code -> episode index -> episode detail.
    private Dictionary<string, Dictionary<int, MovieDetail>> submovieDetailInfo = new Dictionary<string, Dictionary<int, MovieDetail>>();
    private GameObject currentTabObj;

    public Dictionary<string, MovieDetail> MovieDetailInfo { get; } = new Dictionary<string, MovieDetail>();
    public string CurrentTabId { get; set; } = string.Empty;
    // Visits to the recommend tab, from 1: each visit shows the next batch.
    public int EnterTJCount { get; set; } = 1;

    public static GlobalMediaInfo getInstance()
    {
        if (instance == null)
        {
            instance = new GlobalMediaInfo();
        }
        return instance;
    }

    public void SetTabCode(string[] codes)
    {
        tabCodes = codes;
    }

    public int GetTabCount()
    {
        return tabCodes.Length;
    }

    /// <summary>
    /// "" past the end (no category list loaded).
    /// </summary>
    public string GetTabCodeByIndex(int i)
    {
        if (i < 0 || i >= tabCodes.Length)
            return string.Empty;
        return tabCodes[i];
    }

    public void AddTabCodeInfo(string code, TabCodeInfo info)
    {
        tabCodeInfos[code] = info;
    }

    public string GetTabName(string code)
    {
        TabCodeInfo info = getTabCodeInfo(code);
        return info == null ? string.Empty : info.name;
    }

    public string getTabIconURL(string code)
    {
        TabCodeInfo info = getTabCodeInfo(code);
        return info == null ? string.Empty : info.icon;
    }

    public string getTabCopyright(string code)
    {
        TabCodeInfo info = getTabCodeInfo(code);
        return (info == null || info.copyRight == null) ? string.Empty : info.copyRight;
    }

    /// <summary>
    /// The tab's template when it is a known page template, else the horizontal page.
    /// </summary>
    public string GetTabPage(string code)
    {
        TabCodeInfo info = getTabCodeInfo(code);
        if (info != null && (info.template == SystemConfig.HTPage || info.template == SystemConfig.STPage || info.template == SystemConfig.TJPage))
        {
            return info.template;
        }
        return SystemConfig.HTPage;
    }

    private TabCodeInfo getTabCodeInfo(string code)
    {
        TabCodeInfo info = null;
        if (code != null)
            tabCodeInfos.TryGetValue(code, out info);
        return info;
    }

    public void AddPCode(string code, string pcode)
    {
        pCodes[code] = pcode;
    }

    /// <summary>
    /// The registered parent of a sub-category; any other code is its own parent.
    /// </summary>
    public string GetPCode(string code)
    {
        if (code == null)
            return string.Empty;
        string pcode;
        if (pCodes.TryGetValue(code, out pcode))
            return pcode;
        return code;
    }

    public void AddSecondMenu(string pcode, List<TabCodeInfo> second)
    {
        secondMenus[pcode] = second;
    }

    /// <summary>
    /// null when the channel has no sub-categories.
    /// </summary>
    public List<TabCodeInfo> GetSecondMenu(string pcode)
    {
        List<TabCodeInfo> second = null;
        if (pcode != null)
            secondMenus.TryGetValue(pcode, out second);
        return second;
    }

    public bool ContainsSecondMenu(string pcode)
    {
        return GetSecondMenu(pcode) != null;
    }

    public void AddSortMenu(string code, List<SortInfo> sorts)
    {
        sortMenus[code] = sorts;
    }

    /// <summary>
    /// null when the channel has no sort menu.
    /// </summary>
    public List<SortInfo> GetSortMenu(string pcode)
    {
        List<SortInfo> sorts = null;
        if (pcode != null)
            sortMenus.TryGetValue(pcode, out sorts);
        return sorts;
    }

    public bool ContainsSortMenu(string pcode)
    {
        return GetSortMenu(pcode) != null;
    }

    /// <summary>
    /// The sub-category chosen in a channel; its "all" entry (the channel itself) by default.
    /// </summary>
    public string GetSelectedSecondMenu(string pcode)
    {
        string code;
        if (pcode != null && selectedSecondMenus.TryGetValue(pcode, out code))
            return code;
        return pcode;
    }

    public void SetSelectedSecondMenu(string pcode, string code)
    {
        selectedSecondMenus[pcode] = code;
    }

    /// <summary>
    /// The sort chosen for the code's channel (shared by its sub-categories), DefaultSortKey by default.
    /// </summary>
    public string GetSelectedSortMenu(string code)
    {
        string sortKey;
        if (selectedSortMenus.TryGetValue(GetPCode(code), out sortKey))
            return sortKey;
        return SystemConfig.DefaultSortKey;
    }

    public void SetSelectedSortMenu(string code, string sortKey)
    {
        selectedSortMenus[GetPCode(code)] = sortKey;
    }

    /// <summary>
    /// The list of a tab under the sort now selected for its channel; an empty one, not yet
    /// loaded, the first time.
    /// </summary>
    public TabInfo GetTabInfo(string code)
    {
        Dictionary<string, TabInfo> bySort = getTabInfosOf(code);
        string sortKey = GetSelectedSortMenu(code);
        TabInfo info;
        if (!bySort.TryGetValue(sortKey, out info))
        {
            info = new TabInfo();
            info.tabId = code;
            info.pageTemplate = GetTabPage(code);
            bySort[sortKey] = info;
        }
        return info;
    }

    /// <summary>
    /// Replaces the list of a tab under the selected sort (the cached copy read back offline).
    /// </summary>
    public void UpdateTabInfo(string code, TabInfo info)
    {
        getTabInfosOf(code)[GetSelectedSortMenu(code)] = info;
    }

    private Dictionary<string, TabInfo> getTabInfosOf(string code)
    {
        Dictionary<string, TabInfo> bySort;
        if (!tabInfos.TryGetValue(code, out bySort))
        {
            bySort = new Dictionary<string, TabInfo>();
            tabInfos[code] = bySort;
        }
        return bySort;
    }

    /// <summary>
    /// True once the tab is loaded and its items cover the page shown.
    /// </summary>
    public bool CheckTabInfoComplete(string tabId)
    {
        TabInfo info = GetTabInfo(tabId);
        if (info.totalCount < 0)
            return false;
        int needed = info.displayIndex * SystemConfig.getPageItemSize(info.pageTemplate);
        if (needed > info.totalCount)
            needed = info.totalCount;
        return info.data.Count >= needed;
    }

    /// <summary>
    /// A topic tab is named "channel + TOPIC_SEP + topic name".
    /// </summary>
    public bool IsTopic(string code)
    {
        return code != null && code.Contains(SystemConfig.TOPIC_SEP);
    }

    /// <summary>
    /// Local menus and topics hide the tab menu and show the back button.
    /// </summary>
    public bool DonotDisplayTabMenu(string code)
    {
        return code == SystemConfig.HistoryCode || code == SystemConfig.CollectionCode
            || code == SystemConfig.BDBFCode || code == SystemConfig.BDBFAlbum || code == SystemConfig.BDBFImport
            || code == SystemConfig.VRASSISTCode || code == SystemConfig.ACCOUNTCode || IsTopic(code);
    }

    public void SetCurrentTabObj(GameObject go)
    {
        currentTabObj = go;
    }

    public GameObject GetCurrentTabObj()
    {
        return currentTabObj;
    }

    public void AddMovieDetailInfo(string code, MovieDetail d)
    {
        MovieDetailInfo[code] = d;
    }

    public void AddSubmovieDetailInfo(string code, int episode, MovieDetail d)
    {
        Dictionary<int, MovieDetail> episodes;
        if (!submovieDetailInfo.TryGetValue(code, out episodes))
        {
            episodes = new Dictionary<int, MovieDetail>();
            submovieDetailInfo[code] = episodes;
        }
        episodes[episode] = d;
    }

    public bool ifContainSubmovieDetailInfo(string code, int episode)
    {
        return GetSubmovieDetailInfo(code, episode) != null;
    }

    /// <summary>
    /// null until the episode's play infos are loaded.
    /// </summary>
    public MovieDetail GetSubmovieDetailInfo(string code, int episode)
    {
        Dictionary<int, MovieDetail> episodes;
        MovieDetail d = null;
        if (code != null && submovieDetailInfo.TryGetValue(code, out episodes))
            episodes.TryGetValue(episode, out d);
        return d;
    }
}
