using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using LitJson;
using UnityEngine;

/// <summary>
/// Reads the server's items and details, and saves / reads a tab's list under persistentDataPath
/// (the offline cache). A field missing from an item reads as "" or false.
/// </summary>
public class JsonUtils
{
    private const string TIME_FORMAT = "yyyy-MM-dd HH:mm:ss";

    /// <summary>
    /// One catalogue item loaded into tab tabCode. A topic item registers its tab
    /// "tabCode + TOPIC_SEP + name" with the topic id (its playUrl), which the detail button loads.
    /// </summary>
    public static MovieVo jsonToMovieVo(JsonData jd, string tabCode)
    {
        MovieVo vo = new MovieVo();
        vo.code = getString(jd, "code");
        vo.name = getString(jd, "name");
        vo.type = getString(jd, "type");
        vo.playUrl = getString(jd, "playUrl");
        vo.horizontalPic = getString(jd, "horizontalPic");
        vo.verticalPic = getString(jd, "verticalPic");
        vo.rating = getString(jd, "rating");
        vo.episoded = getBool(jd, "episoded");
        vo.isVIP = getBool(jd, "isVIP");
        vo.displayMediaPage = getBool(jd, "displayMediaPage");
        vo.startTime = getString(jd, "startTime");
        vo.startDateTime = parseTime(vo.startTime);
        vo.endDateTime = parseTime(getString(jd, "endTime"));
        vo.adType = getString(jd, "adType");
        vo.attachedChannel = tabCode;

        vo.isAd = vo.type == SystemConfig.AD_MENU;
        if (vo.isAd)
        {
            vo.adURL = vo.playUrl;
        }
        vo.isTopic = vo.type == SystemConfig.TOPIC_MENU;
        if (vo.isTopic)
        {
            //专题：登记专题页签及其ID
            TabInfo topic = GlobalMediaInfo.getInstance().GetTabInfo(tabCode + SystemConfig.TOPIC_SEP + vo.name);
            topic.topicID = vo.playUrl;
        }
        return vo;
    }

    /// <summary>
    /// One local video file as the Java side lists it: {"name", "path", "size"}. The type is not
    /// known there: flat 2D until the user picks another (BDBFLoader keeps that choice by code).
    /// </summary>
    public static MovieVo jsonToLocalMovieVo(JsonData jd, string tabCode)
    {
        MovieVo vo = new MovieVo();
        vo.name = getString(jd, "name");
        vo.code = vo.name;
        vo.type = "2D";
        vo.playUrl = "file://" + getString(jd, "path");
        vo.horizontalPic = vo.playUrl + ".jpg";
        vo.verticalPic = vo.playUrl + ".jpg";
        vo.rating = "1300";
        vo.attachedChannel = tabCode;
        return vo;
    }

    /// <summary>
    /// The ItemDetail answer; null when rc is not 0 or the text is no detail.
    /// </summary>
    public static MovieDetail jsonToItemDetail(string json)
    {
        JsonData body = getBody(json);
        if (body == null)
            return null;

        MovieDetail md = new MovieDetail();
        md.name = getString(body, "name");
        md.year = getString(body, "year");
        md.duration = getString(body, "duration");
        md.genre = getString(body, "genre");
        md.director = getString(body, "director");
        md.actor = getString(body, "actor");
        md.description = getString(body, "description");
        md.rating = getString(body, "rating");
        md.image = getString(body, "image");
        md.updated = getInt(body, "updated");
        md.variety = getBool(body, "variety");

        JsonData episodes = getArray(body, "episodes");
        for (int i = 0; i < episodes.Count; i++)
        {
            EpisodeInfo ep = new EpisodeInfo();
            ep.name = getString(episodes[i], "name");
            ep.vipFlag = getBool(episodes[i], "vip");
            md.episodesInfo.Add(ep);
        }

        JsonData tags = getArray(body, "recommendTags");
        for (int i = 0; i < tags.Count; i++)
        {
            md.recommendTags.Add(tags[i].ToString());
        }

        // Related movies are shown from the current tab, like its own items.
        JsonData related = getValue(body, "related");
        if (related != null && related.IsObject)
        {
            foreach (string tag in related.Keys)
            {
                List<MovieVo> list = new List<MovieVo>();
                for (int i = 0; related[tag].IsArray && i < related[tag].Count; i++)
                {
                    list.Add(jsonToMovieVo(related[tag][i], GlobalMediaInfo.getInstance().CurrentTabId));
                }
                md.relatedInfo[tag] = list;
            }
        }

        md.playInfos = jsonToPlayInfos(body);
        return md;
    }

    /// <summary>
    /// The PlayUrl answer for one episode: a detail holding its play infos; null when rc is not 0.
    /// </summary>
    public static MovieDetail jsonToEpisodeDetail(string json)
    {
        JsonData body = getBody(json);
        if (body == null)
            return null;

        MovieDetail md = new MovieDetail();
        md.playInfos = jsonToPlayInfos(body);
        return md;
    }

    private static List<PlayInfo> jsonToPlayInfos(JsonData body)
    {
        List<PlayInfo> infos = new List<PlayInfo>();
        JsonData arr = getArray(body, "playInfos");
        for (int i = 0; i < arr.Count; i++)
        {
            PlayInfo info = new PlayInfo();
            info.bitrate = getInt(arr[i], "bitrate");
            info.desc = getString(arr[i], "desc");
            info.url = getString(arr[i], "url");
            infos.Add(info);
        }
        return infos;
    }

    /// <summary>
    /// Saves a tab's list, e.g. to show it again when the network is down.
    /// </summary>
    public static void SerializeMediaInfo(string code, TabInfo info)
    {
        File.WriteAllText(getTabFilePath(code), JsonMapper.ToJson(info));
    }

    /// <summary>
    /// The list saved for the tab; null when none was saved (or it cannot be read).
    /// </summary>
    public static TabInfo UnSerializeMediaInfo(string code)
    {
        string path = getTabFilePath(code);
        if (!File.Exists(path))
            return null;
        try
        {
            return JsonMapper.ToObject<TabInfo>(File.ReadAllText(path));
        }
        catch (Exception e)
        {
            Debug.Log(e.Message);
            return null;
        }
    }

    private static string getTabFilePath(string code)
    {
        // Topic tabs carry their name: keep the file name valid.
        foreach (char c in Path.GetInvalidFileNameChars())
        {
            code = code.Replace(c, '_');
        }
        return Path.Combine(Application.persistentDataPath, "TAB_" + code + ".json");
    }

    // {"rc":0,"body":{...}} -> body, else null.
    private static JsonData getBody(string json)
    {
        try
        {
            JsonData jd = JsonMapper.ToObject(json);
            if (getInt(jd, "rc") != 0 || getValue(jd, "rc") == null)
                return null;
            JsonData body = getValue(jd, "body");
            return (body != null && body.IsObject) ? body : null;
        }
        catch (Exception e)
        {
            Debug.Log(e.Message);
            return null;
        }
    }

    private static JsonData getValue(JsonData jd, string key)
    {
        if (jd == null || !jd.IsObject || !jd.ContainsKey(key))
            return null;
        return jd[key];
    }

    private static string getString(JsonData jd, string key)
    {
        JsonData v = getValue(jd, key);
        if (v == null)
            return string.Empty;
        return v.IsString ? (string)v : v.ToString();
    }

    private static bool getBool(JsonData jd, string key)
    {
        JsonData v = getValue(jd, key);
        if (v != null && v.IsBoolean)
            return (bool)v;
        return v != null && v.IsInt && (int)v != 0;
    }

    private static int getInt(JsonData jd, string key)
    {
        JsonData v = getValue(jd, key);
        if (v != null && v.IsInt)
            return (int)v;
        int n = 0;
        if (v != null)
            int.TryParse(v.ToString(), out n);
        return n;
    }

    private static JsonData getArray(JsonData jd, string key)
    {
        JsonData v = getValue(jd, key);
        if (v != null && v.IsArray)
            return v;
        return JsonMapper.ToObject("[]");
    }

    // "" or another format -> DateTime.MinValue.
    private static DateTime parseTime(string time)
    {
        DateTime t;
        if (DateTime.TryParseExact(time, TIME_FORMAT, CultureInfo.InvariantCulture, DateTimeStyles.None, out t))
            return t;
        return DateTime.MinValue;
    }
}
