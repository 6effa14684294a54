using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

// The play history, the favourites and the current movie's qualities, as the scripts use them.
// The classes are singletons for the whole run, so each test uses codes of its own.
public class RecordTests
{
    private static CurrentMovie CM
    {
        get { return CurrentMovie.getInstance(); }
    }

    private static MovieDetail detailOf(params int[] bitrates)
    {
        MovieDetail md = new MovieDetail();
        foreach (int b in bitrates)
            md.playInfos.Add(new PlayInfo { bitrate = b, desc = "q" + b, url = "u" + b });
        return md;
    }

    [Fact]
    public void PlayHistoryOrderPositionEpisodeAndFile()
    {
        AppRun.UseTempData();
        GlobalPlayRecord record = GlobalPlayRecord.getInstance();
        record.LoadRecordsInfo();
        Assert.False(record.hasPlayRecord());
        Assert.Equal(-1, PlayRecorder.GetPlayPosition("H1"));

        // A movie played and left at 65 s (MovieLoad.Start, then PlayerExit).
        CM.CurrentMv = new MovieVo { code = "H1" };
        record.UpdatePlayRecord("H1");
        Assert.Equal(-1, PlayRecorder.GetPlayPosition("H1"));
        PlayRecorder.SetRecord("H1", 65000);

        // Then a drama at its third episode (EpisodeItem sets the index before playing).
        CM.CurrentMv = new MovieVo { code = "H2", episoded = true };
        Assert.Equal(0, CM.EpisodeIndex);
        CM.EpisodeIndex = 2;
        record.UpdatePlayRecord("H2");
        PlayRecorder.SetRecord("H2", 1000);

        Assert.Equal(new[] { "H2", "H1" }, record.GetRecords());
        Assert.Equal(65000, PlayRecorder.GetPlayPosition("H1"));
        Assert.Equal("3", record.GetPlayEpisode("H2"));
        Assert.False(record.HasHistoryPlayEpisode("H1"));

        // What was not saved is gone after a fresh load; what was saved comes back.
        record.UpdatePlayPosition("H1", "1");
        record.LoadRecordsInfo();
        Assert.Equal(new[] { "H2", "H1" }, record.GetRecords());
        Assert.Equal(65000, PlayRecorder.GetPlayPosition("H1"));

        // Choosing the drama again resumes at the recorded episode.
        CM.CurrentMv = new MovieVo { code = "H2", episoded = true };
        Assert.Equal(2, CM.EpisodeIndex);
    }

    [Fact]
    public void FavouritesWithAndWithoutTabUpdate()
    {
        AppRun.UseTempData();
        GlobalCollectionRecord fav = GlobalCollectionRecord.getInstance();
        fav.LoadRecordsInfo();
        TabInfo tab = GlobalMediaInfo.getInstance().GetTabInfo(SystemConfig.CollectionCode);
        tab.ResetTabInfo();
        Func<string[]> tabCodes = () => tab.data.Select(m => m.code).ToArray();

        // From the media page: the current movie goes into the tab at once, most recent first.
        CM.CurrentMv = new MovieVo { code = "F1" };
        fav.collect("F1", true);
        CM.CurrentMv = new MovieVo { code = "F2" };
        fav.collect("F2", true);
        Assert.Equal(new[] { "F2", "F1" }, fav.GetRecords());
        Assert.Equal(new[] { "F2", "F1" }, tabCodes());
        Assert.Equal(2, tab.totalCount);

        // From a tile of the favourites tab: only the record, until the tab is opened again.
        fav.discollect("F1", false);
        Assert.False(fav.isCollected("F1"));
        Assert.Equal(new[] { "F2", "F1" }, tabCodes());
        fav.synCollectionTabInfo();
        Assert.Equal(new[] { "F2" }, tabCodes());
        Assert.Equal(1, tab.totalCount);

        fav.discollect("F2", true);
        Assert.Empty(tab.data);
        Assert.Equal(0, tab.totalCount);

        // The record is saved at once.
        fav.collect("F3", false);
        fav.LoadRecordsInfo();
        Assert.Equal(new[] { "F3" }, fav.GetRecords());
    }

    [Fact]
    public void PlayInfosFromDetailAndSavedQuality()
    {
        AppRun.UseTempData();
        CM.CurrentMv = new MovieVo { code = "R1", playUrl = "item-url", rating = "1300" };
        // Before the detail is loaded: the item's own URL and rate.
        Assert.Equal("item-url", CM.getPlayURL());
        Assert.Equal(1300, CM.getPlayRate());

        // The media page shows the detail: at most three qualities, the first with nothing saved.
        MovieDetail md = detailOf(800, 1500, 3000, 6000);
        GlobalMediaInfo.getInstance().AddMovieDetailInfo("R1", md);
        CM.UpdatePlayRateInfo(md);
        Assert.Equal(3, CM.QxdCount);
        Assert.Equal(0, CM.SelectedIndex);
        Assert.Equal("u800", CM.getPlayURL());

        // A quality chosen (BitRateItem) is saved; the next movie starts at the nearest one.
        CM.SelectedIndex = 2;
        CM.recordGlobalPlayRate();
        Assert.Equal(3000, CM.getPlayRate());
        Assert.Equal("q3000", CM.getPlayRateDescByIdx(2));
        MovieDetail next = detailOf(1000, 2800, 5000);
        CM.CurrentMv = new MovieVo { code = "R2" };
        GlobalMediaInfo.getInstance().AddMovieDetailInfo("R2", next);
        CM.UpdatePlayRateInfo(next);
        Assert.Equal(1, CM.SelectedIndex);
        Assert.Equal("u2800", CM.getPlayURL());

        // An episode plays from its own detail once loaded.
        CM.CurrentMv = new MovieVo { code = "R3", episoded = true };
        GlobalMediaInfo.getInstance().AddMovieDetailInfo("R3", detailOf(1000));
        GlobalMediaInfo.getInstance().AddSubmovieDetailInfo("R3", 0, detailOf(2900));
        Assert.Equal("u2900", CM.getPlayURL());
    }

    [Fact]
    public void VipMovieOrEpisodeNeedsAccount()
    {
        AppRun.UseTempData();
        CM.CurrentMv = new MovieVo { code = "V1", isVIP = true };
        Assert.True(CM.NeedVIPAccount);

        // A free drama with a VIP second episode.
        MovieDetail md = new MovieDetail();
        md.episodesInfo.Add(new EpisodeInfo { name = "1" });
        md.episodesInfo.Add(new EpisodeInfo { name = "2", vipFlag = true });
        GlobalMediaInfo.getInstance().AddMovieDetailInfo("V2", md);
        CM.CurrentMv = new MovieVo { code = "V2", episoded = true };
        Assert.False(CM.NeedVIPAccount);
        CM.EpisodeIndex = 1;
        Assert.True(CM.NeedVIPAccount);
    }
}
