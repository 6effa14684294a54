using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// The favourites: movie codes, most recently collected first, saved under persistentDataPath.
/// </summary>
public class GlobalCollectionRecord
{
    private static GlobalCollectionRecord instance;

    private List<string> records = new List<string>();

    public static GlobalCollectionRecord getInstance()
    {
        if (instance == null)
        {
            instance = new GlobalCollectionRecord();
            instance.LoadRecordsInfo();
        }
        return instance;
    }

    private static string getFilePath()
    {
        return Application.persistentDataPath + "/COLLECTION_RECORD.TXT";
    }

    /// <summary>
    /// Reads the saved favourites, replacing what is held.
    /// </summary>
    public void LoadRecordsInfo()
    {
        records.Clear();
        string content = FileUtils.LoadFileForPlayRate(getFilePath());
        if (content == string.Empty)
        {
            return;
        }
        JsonData list = JsonMapper.ToObject(content);
        for (int i = 0; i < list.Count; i++)
        {
            records.Add((string)list[i]);
        }
    }

    private void saveRecordsInfo()
    {
        FileUtils.WriteFile(getFilePath(), JsonMapper.ToJson(records), false);
    }

    public List<string> GetRecords()
    {
        return records;
    }

    public bool hasPlayRecord()
    {
        return records.Count > 0;
    }

    public bool isCollected(string code)
    {
        return records.Contains(code);
    }

    /// <summary>
    /// With updateTab the favourites tab gets the movie at once (it must be CurrentMv); without,
    /// only the record changes and synCollectionTabInfo brings the tab in line later.
    /// </summary>
    public void collect(string code, bool updateTab)
    {
        records.Remove(code);
        records.Insert(0, code);
        saveRecordsInfo();

        if (updateTab)
        {
            TabInfo tab = GlobalMediaInfo.getInstance().GetTabInfo(SystemConfig.CollectionCode);
            List<MovieVo> data = new List<MovieVo>();
            data.Add(CurrentMovie.getInstance().CurrentMv);
            if (tab.totalCount > 0)
            {
                foreach (MovieVo mv in tab.data)
                {
                    if (mv.code != code) data.Add(mv);
                }
            }
            updateTabInfo(tab, data);
        }
    }

    public void discollect(string code, bool updateTab)
    {
        records.Remove(code);
        saveRecordsInfo();

        if (updateTab)
        {
            TabInfo tab = GlobalMediaInfo.getInstance().GetTabInfo(SystemConfig.CollectionCode);
            List<MovieVo> data = new List<MovieVo>();
            foreach (MovieVo mv in tab.data)
            {
                if (mv.code != code) data.Add(mv);
            }
            updateTabInfo(tab, data);
        }
    }

    /// <summary>
    /// Keeps the loaded favourites tab to the recorded codes, in record order. A tab not loaded yet
    /// is left to its loader.
    /// </summary>
    public void synCollectionTabInfo()
    {
        TabInfo tab = GlobalMediaInfo.getInstance().GetTabInfo(SystemConfig.CollectionCode);
        if (tab.totalCount < 0)
        {
            return;
        }
        List<MovieVo> data = new List<MovieVo>();
        foreach (string code in records)
        {
            MovieVo mv = tab.data.Find(m => m.code == code);
            if (mv != null) data.Add(mv);
        }
        updateTabInfo(tab, data);
    }

    private void updateTabInfo(TabInfo tab, List<MovieVo> data)
    {
        tab.data = data;
        tab.totalCount = data.Count;
        tab.pageTemplate = GlobalMediaInfo.getInstance().GetTabPage(SystemConfig.CollectionCode);
        int size = SystemConfig.getPageItemSize(tab.pageTemplate);
        tab.totalPage = (tab.totalCount + size - 1) / size;
        tab.displayablePage = tab.totalPage;
        if (tab.displayIndex > tab.totalPage)
        {
            tab.displayIndex = tab.totalPage > 0 ? tab.totalPage : 1;
        }
        JsonUtils.SerializeMediaInfo(SystemConfig.CollectionCode, tab);
    }
}
