using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The movie chosen for the media page or the player, its episode and its quality.
/// </summary>
public class CurrentMovie
{
    private static CurrentMovie instance;

    private MovieVo currentMv;
    // -1 until a quality is chosen: then the one saved by recordGlobalPlayRate is used.
    private int selectedIndex = -1;

    public static CurrentMovie getInstance()
    {
        if (instance == null)
        {
            instance = new CurrentMovie();
        }
        return instance;
    }

    /// <summary>
    /// Setting a movie resumes it at the episode of its play record.
    /// </summary>
    public MovieVo CurrentMv
    {
        get { return currentMv; }
        set
        {
            currentMv = value;
            EpisodeIndex = GlobalPlayRecord.getEpisodeIndex(value);
            selectedIndex = -1;
        }
    }

    public int EpisodeIndex { get; set; }

    // Set when the movie is played straight from its tile, not from the media page.
    public bool ImmPlay { get; set; }

    public bool isEpisode()
    {
        return currentMv.episoded;
    }

    /// <summary>
    /// A VIP movie or episode; there is no membership here, so it stays true for them.
    /// </summary>
    public bool NeedVIPAccount
    {
        get
        {
            if (currentMv.isVIP)
            {
                return true;
            }
            MovieDetail md;
            if (isEpisode() && GlobalMediaInfo.getInstance().MovieDetailInfo.TryGetValue(currentMv.code, out md)
                && EpisodeIndex < md.episodesInfo.Count)
            {
                return md.episodesInfo[EpisodeIndex].vipFlag;
            }
            return false;
        }
    }

    /// <summary>
    /// A local file or a video of the PC assist.
    /// </summary>
    public bool IsLocalMv()
    {
        string pcode = GlobalMediaInfo.getInstance().GetPCode(currentMv.attachedChannel);
        return pcode == SystemConfig.BDBFCode || pcode == GlobalVRAssist.getInstance().AssistCode;
    }

    public bool IsRealLocalMv()
    {
        return GlobalMediaInfo.getInstance().GetPCode(currentMv.attachedChannel) == SystemConfig.BDBFCode;
    }

    public int Duration
    {
        get { return VideoManagerGeter.Get().GetDuration(); }
    }

    public bool DurationGeted
    {
        get { return Duration > 0; }
    }

    public void resetVideoType(string type)
    {
        currentMv.type = type;
    }

    public string GetCurrentMvName()
    {
        MovieDetail md;
        if (isEpisode() && GlobalMediaInfo.getInstance().MovieDetailInfo.TryGetValue(currentMv.code, out md)
            && EpisodeIndex < md.episodesInfo.Count)
        {
            return currentMv.name + " " + md.episodesInfo[EpisodeIndex].name;
        }
        return currentMv.name;
    }

    /// <summary>
    /// The qualities of the episode once its detail is loaded, else of the movie's detail; null
    /// before, when the MovieVo's playUrl and rating stand for the one quality.
    /// </summary>
    private List<PlayInfo> getPlayInfos()
    {
        MovieDetail md = null;
        if (isEpisode())
        {
            md = GlobalMediaInfo.getInstance().GetSubmovieDetailInfo(currentMv.code, EpisodeIndex);
        }
        if (md == null)
        {
            GlobalMediaInfo.getInstance().MovieDetailInfo.TryGetValue(currentMv.code, out md);
        }
        if (md == null || md.playInfos.Count == 0)
        {
            return null;
        }
        return md.playInfos;
    }

    /// <summary>
    /// At most three qualities are offered.
    /// </summary>
    public int QxdCount
    {
        get
        {
            List<PlayInfo> infos = getPlayInfos();
            if (infos == null)
            {
                return 0;
            }
            return System.Math.Min(infos.Count, 3);
        }
    }

    /// <summary>
    /// The quality played; -1 while there are no qualities.
    /// </summary>
    public int SelectedIndex
    {
        get
        {
            List<PlayInfo> infos = getPlayInfos();
            if (infos == null)
            {
                return -1;
            }
            if (selectedIndex < 0 || selectedIndex >= QxdCount)
            {
                return getSavedRateIndex(infos);
            }
            return selectedIndex;
        }
        set { selectedIndex = value; }
    }

    public int getPlayRate()
    {
        List<PlayInfo> infos = getPlayInfos();
        if (infos == null)
        {
            int rate;
            int.TryParse(currentMv.rating, out rate);
            return rate;
        }
        return infos[SelectedIndex].bitrate;
    }

    public string getPlayURL()
    {
        List<PlayInfo> infos = getPlayInfos();
        if (infos == null)
        {
            return currentMv.playUrl;
        }
        return infos[SelectedIndex].url;
    }

    public string getPlayRateDescByIdx(int i)
    {
        return getPlayInfos()[i].desc;
    }

    /// <summary>
    /// The media page shows the detail: its quality follows the one saved last.
    /// </summary>
    public void UpdatePlayRateInfo(MovieDetail md)
    {
        selectedIndex = md.playInfos.Count == 0 ? -1 : getSavedRateIndex(md.playInfos);
    }

    /// <summary>
    /// Saves the bitrate now chosen; later movies start at the quality nearest to it.
    /// </summary>
    public void recordGlobalPlayRate()
    {
        FileUtils.WriteFile(getPlayRateFilePath(), getPlayRate().ToString(), false);
    }

    private static string getPlayRateFilePath()
    {
        return Application.persistentDataPath + "/PLAY_RATE.TXT";
    }

    /// <summary>
    /// The first of the (at most three) qualities nearest to the saved bitrate; 0 when none is saved.
    /// </summary>
    private static int getSavedRateIndex(List<PlayInfo> infos)
    {
        int saved;
        if (!int.TryParse(FileUtils.LoadFileForPlayRate(getPlayRateFilePath()), out saved))
        {
            return 0;
        }
        int best = 0;
        int count = System.Math.Min(infos.Count, 3);
        for (int i = 1; i < count; i++)
        {
            if (System.Math.Abs(infos[i].bitrate - saved) < System.Math.Abs(infos[best].bitrate - saved))
            {
                best = i;
            }
        }
        return best;
    }
}
