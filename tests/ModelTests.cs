/*
 * Calls the shared GlobalMediaInfo and the static JsonUtils converters directly, with no scene
 * running. Parent codes and the chosen sort decide which cached TabInfo a lookup returns, and
 * registered TabCodeInfo templates decide a tab's page. Completeness is judged from a tab's count,
 * its page and its loaded items; server JSON becomes MovieVo and MovieDetail objects, and a tab is
 * written to the data directory and read back. Parallel execution is switched off for the whole
 * test assembly, so no two tests in it ever run at the same time.
 */
using System;
using System.Collections.Generic;
using LitJson;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The catalogue model (GlobalMediaInfo, TabInfo, JsonUtils). GlobalMediaInfo is a singleton for
// the whole run, so each test uses codes of its own.
public class ModelTests
{
    private static GlobalMediaInfo G
    {
        get { return GlobalMediaInfo.getInstance(); }
    }

    [Fact]
    public void ParentCodeAndMenuDefaults()
    {
        // Registers P1 as the parent of P1_SUB; a code never registered, including the empty one
        // below, comes back unchanged.
        G.AddPCode("P1_SUB", "P1");
        Assert.Equal("P1", G.GetPCode("P1_SUB"));
        // Never registered (BackMain compares these with the local menu codes).
        Assert.Equal(SystemConfig.VRASSISTCode, G.GetPCode(SystemConfig.VRASSISTCode));
        Assert.Equal("", G.GetPCode(""));
        // With no second menu chosen, the channel itself is the selection.
        Assert.Equal("P1", G.GetSelectedSecondMenu("P1"));
        // The sort is looked up through the parent: P1_SUB resolves to P1, which has no sort set,
        // so the default key comes back.
        Assert.Equal(SystemConfig.DefaultSortKey, G.GetSelectedSortMenu("P1_SUB"));
    }

    [Fact]
    public void OneTabInfoPerTabAndSortKey()
    {
        G.AddPCode("P2_SUB", "P2");
        TabInfo byUpdate = G.GetTabInfo("P2_SUB");
        Assert.Equal("P2_SUB", byUpdate.tabId);
        // A fresh TabInfo has totalCount -1 before any count is known, and starts at page 1.
        Assert.Equal(-1, byUpdate.totalCount);
        Assert.Equal(1, byUpdate.displayIndex);
        // Lists are cached per tab code and sort, so the same call returns the same object while
        // parent and child each keep their own.
        Assert.Same(byUpdate, G.GetTabInfo("P2_SUB"));
        Assert.NotSame(byUpdate, G.GetTabInfo("P2"));

        // The sort is chosen per channel and gives its sub-tabs another list.
        G.SetSelectedSortMenu("P2", "hot");
        Assert.Equal("hot", G.GetSelectedSortMenu("P2_SUB"));
        TabInfo byHot = G.GetTabInfo("P2_SUB");
        Assert.NotSame(byUpdate, byHot);
        Assert.Equal(-1, byHot.totalCount);
        // Going back to the default sort returns the first list again, so each sort's list is kept
        // rather than rebuilt.
        G.SetSelectedSortMenu("P2", SystemConfig.DefaultSortKey);
        Assert.Same(byUpdate, G.GetTabInfo("P2_SUB"));
    }

    [Fact]
    public void TabPageFromTemplate()
    {
        G.AddTabCodeInfo("P3", new TabCodeInfo { code = "P3", template = SystemConfig.STPage });
        G.AddTabCodeInfo("P3_LOCAL", new TabCodeInfo { code = "P3_LOCAL", template = "1" });
        // STPage as a template gives STPage and is copied into the TabInfo; template "1" and an
        // unregistered code both fall back to HTPage.
        Assert.Equal(SystemConfig.STPage, G.GetTabPage("P3"));
        Assert.Equal(SystemConfig.STPage, G.GetTabInfo("P3").pageTemplate);
        Assert.Equal(SystemConfig.HTPage, G.GetTabPage("P3_LOCAL"));
        Assert.Equal(SystemConfig.HTPage, G.GetTabPage("P3_NONE"));
    }

    [Fact]
    public void TabCompleteWhenDataCoverThePageShown()
    {
        // Horizontal page: 12 items a page; 20 items on the server.
        TabInfo tab = G.GetTabInfo("P4");
        // With totalCount still -1 the tab is not complete, and a known count with no items is not
        // complete either.
        Assert.False(G.CheckTabInfoComplete("P4"));
        tab.totalCount = 20;
        Assert.False(G.CheckTabInfoComplete("P4"));
        // Twelve items fill page 1, which is enough while displayIndex is 1.
        for (int i = 0; i < 12; i++)
            tab.data.Add(new MovieVo());
        Assert.True(G.CheckTabInfoComplete("P4"));
        // Page 2 needs items up to 24, capped at the total of 20, so the 12 loaded fall short
        // until 8 more arrive.
        tab.displayIndex = 2;
        Assert.False(G.CheckTabInfoComplete("P4"));
        for (int i = 0; i < 8; i++)
            tab.data.Add(new MovieVo());
        Assert.True(G.CheckTabInfoComplete("P4"));
    }

    [Fact]
    public void MovieVoFromServerItems()
    {
        // One item with every field, one with only code, name and type, then a topic and an ad.
        JsonData items = JsonMapper.ToObject(@"[
            {""code"":""m1"",""name"":""Live"",""type"":""live_360"",""playUrl"":""http://h/m1.m3u8"",
             ""horizontalPic"":""http://h/h.png"",""verticalPic"":""http://h/v.png"",""rating"":""8.0"",
             ""episoded"":true,""isVIP"":true,""startTime"":""2030-01-02 20:00:00"",
             ""endTime"":""2030-01-02 22:30:00"",""displayMediaPage"":true,""adType"":""""},
            {""code"":""m2"",""name"":""Short"",""type"":""2D""},
            {""code"":""t1"",""name"":""Best"",""type"":""topic"",""playUrl"":""42""},
            {""code"":""a1"",""name"":""Ad"",""type"":""ad"",""playUrl"":""http://ad/x"",""adType"":""web""}]");

        MovieVo full = JsonUtils.jsonToMovieVo(items[0], "P5");
        Assert.Equal("http://h/m1.m3u8", full.playUrl);
        Assert.Equal("http://h/v.png", full.verticalPic);
        Assert.True(full.episoded && full.isVIP && full.displayMediaPage);
        Assert.False(full.isTopic || full.isAd);
        Assert.Equal(new DateTime(2030, 1, 2, 20, 0, 0), full.startDateTime);
        Assert.Equal(new DateTime(2030, 1, 2, 22, 30, 0), full.endDateTime);
        Assert.Equal("P5", full.attachedChannel);

        // Absent strings become empty, absent flags false and an absent time DateTime.MinValue;
        // time strings that are present are parsed into the DateTime fields.
        MovieVo part = JsonUtils.jsonToMovieVo(items[1], "P5");
        Assert.Equal("", part.playUrl);
        Assert.Equal("", part.startTime);
        Assert.False(part.isVIP || part.episoded);
        Assert.Equal(DateTime.MinValue, part.endDateTime);

        MovieVo topic = JsonUtils.jsonToMovieVo(items[2], "P5");
        Assert.True(topic.isTopic);
        // A topic item also registers a tab named channel, TOPIC_SEP and item name, whose topicID
        // is the item's playUrl; that tab counts as a topic and hides its tab menu.
        string topicTab = "P5" + SystemConfig.TOPIC_SEP + "Best";
        Assert.Equal("42", G.GetTabInfo(topicTab).topicID);
        Assert.True(G.IsTopic(topicTab) && G.DonotDisplayTabMenu(topicTab));

        MovieVo ad = JsonUtils.jsonToMovieVo(items[3], "P5");
        Assert.True(ad.isAd);
        Assert.Equal("http://ad/x", ad.adURL);
        Assert.Equal("web", ad.adType);
    }

    [Fact]
    public void ItemDetailAndFailedAnswer()
    {
        MovieDetail md = JsonUtils.jsonToItemDetail(@"{""rc"":0,""body"":{""name"":""Drama"",""year"":""2016"",
            ""duration"":2700,""rating"":""7.0"",""updated"":2,""variety"":false,
            ""episodes"":[{""name"":""1"",""vip"":false},{""name"":""2"",""vip"":true}],
            ""recommendTags"":[""Love""],""related"":{""Love"":[{""code"":""r1"",""name"":""R"",""type"":""2D""}]},
            ""playInfos"":[{""bitrate"":1300,""desc"":""HD"",""url"":""http://h/d.mp4""}]}}");
        // The fields come from the body inside the rc/body wrapper; a numeric duration is returned
        // as a string and a missing director as empty.
        Assert.Equal("2700", md.duration);
        Assert.Equal("", md.director);
        Assert.Equal(2, md.updated);
        Assert.False(md.IsVariety());
        Assert.True(md.episodesInfo[1].vipFlag);
        // related is keyed by the names listed in recommendTags.
        Assert.Equal("r1", md.relatedInfo[md.recommendTags[0]][0].code);
        Assert.Equal(1300, md.playInfos[0].bitrate);
        Assert.Equal("http://h/d.mp4", md.playInfos[0].url);

        // A non-zero rc gives null; the episode detail reads its playInfos from the same wrapper.
        Assert.Null(JsonUtils.jsonToItemDetail(@"{""rc"":1,""msg"":""no such code""}"));
        MovieDetail ep = JsonUtils.jsonToEpisodeDetail(@"{""rc"":0,""body"":{""playInfos"":[{""bitrate"":800,""desc"":""SD"",""url"":""u""}]}}");
        Assert.Equal("SD", ep.playInfos[0].desc);
    }

    [Fact]
    public void TabSavedAndReadBack()
    {
        AppRun.UseTempData();
        // The fresh temporary data holds nothing for the history code yet, so reading it gives
        // null.
        Assert.Null(JsonUtils.UnSerializeMediaInfo(SystemConfig.HistoryCode));

        TabInfo tab = new TabInfo { tabId = SystemConfig.HistoryCode, totalCount = 1, totalPage = 1, displayablePage = 1 };
        tab.data.Add(JsonUtils.jsonToMovieVo(JsonMapper.ToObject(
            @"{""code"":""m1"",""name"":""Live"",""type"":""live_360"",""startTime"":""2030-01-02 20:00:00""}"), SystemConfig.TJCode));
        JsonUtils.SerializeMediaInfo(SystemConfig.HistoryCode, tab);

        // The round trip keeps the attached channel and the parsed start time, not only the raw
        // fields.
        TabInfo back = JsonUtils.UnSerializeMediaInfo(SystemConfig.HistoryCode);
        Assert.Equal(1, back.totalCount);
        Assert.Equal(SystemConfig.HistoryCode, back.tabId);
        Assert.Equal("live_360", back.data[0].type);
        Assert.Equal(SystemConfig.TJCode, back.data[0].attachedChannel);
        Assert.Equal(new DateTime(2030, 1, 2, 20, 0, 0), back.data[0].startDateTime);
    }
}
