using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// The play history: movie codes, most recent first, each with the position reached (ms, "-1"
/// when none) and, for episodic movies, the episode index. Saved under persistentDataPath.
/// </summary>
public class GlobalPlayRecord
{
    private static GlobalPlayRecord instance;

    private List<string> records = new List<string>();
    private Dictionary<string, string> positions = new Dictionary<string, string>();
    private Dictionary<string, int> episodes = new Dictionary<string, int>();

    public static GlobalPlayRecord getInstance()
    {
        if (instance == null)
        {
            instance = new GlobalPlayRecord();
            instance.LoadRecordsInfo();
        }
        return instance;
    }

    private static string getFilePath()
    {
        return Application.persistentDataPath + "/PLAY_RECORD.TXT";
    }

    /// <summary>
    /// Reads the saved history, replacing what is held.
    /// </summary>
    public void LoadRecordsInfo()
    {
        records.Clear();
        positions.Clear();
        episodes.Clear();
        string content = FileUtils.LoadFileForPlayRate(getFilePath());
        if (content == string.Empty)
        {
            return;
        }
        JsonData list = JsonMapper.ToObject(content);
        for (int i = 0; i < list.Count; i++)
        {
            string code = (string)list[i]["code"];
            records.Add(code);
            positions[code] = (string)list[i]["position"];
            episodes[code] = (int)list[i]["episode"];
        }
    }

    public void SaveRecordsInfo()
    {
        JsonData list = new JsonData();
        list.SetJsonType(JsonType.Array);
        foreach (string code in records)
        {
            JsonData item = new JsonData();
            item["code"] = code;
            item["position"] = positions[code];
            item["episode"] = episodes[code];
            list.Add(item);
        }
        FileUtils.WriteFile(getFilePath(), list.ToJson(), false);
    }

    public List<string> GetRecords()
    {
        return records;
    }

    public bool hasPlayRecord()
    {
        return records.Count > 0;
    }

    /// <summary>
    /// The movie starts playing: it moves to the front of the history.
    /// </summary>
    public void UpdatePlayRecord(string code)
    {
        moveToFront(code);
        SaveRecordsInfo();
    }

    public void UpdatePlayPosition(string code, string pos)
    {
        moveToFront(code);
        positions[code] = pos;
    }

    public string getPlayPosition(string code)
    {
        string pos;
        if (positions.TryGetValue(code, out pos))
        {
            return pos;
        }
        return "-1";
    }

    public bool HasHistoryPlayEpisode(string code)
    {
        int episode;
        return episodes.TryGetValue(code, out episode) && episode >= 0;
    }

    /// <summary>
    /// The episode watched last, counted from 1 as the page shows it; "" when none.
    /// </summary>
    public string GetPlayEpisode(string code)
    {
        if (!HasHistoryPlayEpisode(code))
        {
            return string.Empty;
        }
        return (episodes[code] + 1).ToString();
    }

    /// <summary>
    /// The episode index to resume the movie from; 0 when none is recorded.
    /// </summary>
    public static int getEpisodeIndex(MovieVo mv)
    {
        GlobalPlayRecord record = getInstance();
        if (record.HasHistoryPlayEpisode(mv.code))
        {
            return record.episodes[mv.code];
        }
        return 0;
    }

    /// <summary>
    /// Puts the code first; when it is the episodic movie now playing, its episode is recorded.
    /// </summary>
    private void moveToFront(string code)
    {
        records.Remove(code);
        records.Insert(0, code);
        if (!positions.ContainsKey(code))
        {
            positions[code] = "-1";
            episodes[code] = -1;
        }
        CurrentMovie current = CurrentMovie.getInstance();
        if (current.CurrentMv != null && current.CurrentMv.code == code && current.isEpisode())
        {
            episodes[code] = current.EpisodeIndex;
        }
    }
}
