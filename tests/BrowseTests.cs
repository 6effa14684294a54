/*
 * Drives the Main scene through the host as a user would, with gaze, look, away, wait, net and
 * show commands, then checks the printed tree and the Java log. Each test builds a fresh AppRun,
 * so it starts with an empty data folder. Steps splits the output so that s[i] is what the i-th
 * command printed. Shown and NotShown then test whole lines of a show dump, and tabs and tiles are
 * addressed by their path plus a #n index.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using Xunit;
using static AppRun;

// Browsing the catalogue in the Main scene: tabs, paging, second and sort menus, the
// recommended batches, quitting and the poster tiles, run through the host as a user does.
public class BrowseTests
{
    /// <summary>
    /// The Main panel's path. Commands append a child path to it, e.g. M + "PageBar/Forward".
    /// </summary>
    const string M = "MainCanvas/Main/";

    /// <summary>
    /// Tab(3) gives "gaze MainCanvas/Main/TabPanel/Tab(Clone)#3". The #n picks the n-th of the
    /// same-named clones, the way the show dump names them in lines like "Tab(Clone)#3 #1EBEFF".
    /// </summary>
    static string Tab(int n)
    {
        return "gaze " + M + "TabPanel/Tab(Clone)#" + n;
    }

    /// <summary>
    /// The line must stand alone after its indentation: "Label \"1 / 1\"" does not match a "Label
    /// \"1 / 10\"" line. The leading \n also keeps the step's first line, the echoed command, from
    /// matching. The appended \n lets the last line match.
    /// </summary>
    static void Shown(string step, string line)
    {
        Assert.Matches("\n *" + Regex.Escape(line) + "\r?\n", step + "\n");
    }

    /// <summary>
    /// The name must open a line and be followed by a space or the line end, so NotShown "Back" is
    /// not failed by a BackFirst line. Any line that starts with the name fails the test, whatever
    /// follows it.
    /// </summary>
    static void NotShown(string step, string name)
    {
        Assert.DoesNotMatch("\n *" + Regex.Escape(name) + "[ \r\n]", step + "\n");
    }

    [Fact]
    public void SwitchTabsShowsFrameMenusCopyrightAndReportsIt()
    {
        AppRun run = new AppRun();
        // s[2], s[4] and s[6] are the dumps after switching to tabs 3, 2 and 5.
        string[] s = Steps(run.Run("Main", Tab(3), "show " + M, Tab(2), "show " + M, Tab(5), "show " + M));

        Shown(s[2], "CopyRight \"本栏目内容由青禾影视提供\"");
        Shown(s[2], "Tab(Clone)#3 #1EBEFF");
        Shown(s[2], "Tab(Clone)#1 #454545");
        Assert.Equal(new[] { "奇妙旅行团", "山河故梦" }, Titles(s[2]));
        Shown(s[2], "VerticalPage");
        Shown(s[2], "Label \"1 / 1\"");
        foreach (string hidden in new[] { "SecondMenu", "SortMenu", "TabRawImage", "Quit", "TJPage" })
            NotShown(s[2], hidden);

        Shown(s[4], "CopyRight \"本栏目内容由星河影像提供\"");
        Shown(s[4], "HorizPage");
        Shown(s[4], "Label \"1 / 2\"");
        Shown(s[4], "TextMeshPro Text \"极限\" #FFFFFF99");
        Shown(s[4], "TextMeshPro Text \"评分\" #FFFFFF99");
        NotShown(s[4], "TabRawImage");
        Shown(s[6], "TabRawImage");
        NotShown(s[6], "SecondMenu");
        // Each switch records event+1 with the old and new tab codes. Starting from VR_TJ, the log
        // ties tab 3 to VR_DSJ, tab 2 to VR_QJ and tab 5 to VR_HOTCAST.
        Assert.Contains("event+1+VR_TJ+VR_DSJ\nevent+1+VR_DSJ+VR_QJ\nevent+1+VR_QJ+VR_HOTCAST\n", run.JavaLog());
    }

    [Fact]
    public void EmptyTabTipHidesAfterFiveSecondsAndOfflineOnlyLoadedTabsOpen()
    {
        AppRun run = new AppRun();
        // The waits add up to 3 s and then 5.2 s, on either side of the tip's 5 s. s[10] is the
        // dump after going offline and gazing tabs 2 and 6.
        string[] s = Steps(run.Run("Main", Tab(6), "show MainCanvas/AlertTips", "wait 3", "show MainCanvas/AlertTips", "wait 2.2",
            "show MainCanvas/AlertTips", "net none", Tab(2), Tab(6), "show MainCanvas"));

        // AlertTips shows the tip under MainCanvas for its 5 s.
        Shown(s[2], "Text \"抱歉，暂时没有内容哦！请去其他频道观看节目！\"");
        // At 3 s the tip is still up.
        Assert.DoesNotContain("hidden", s[4]);
        // At 5.2 s it is hidden.
        Shown(s[6], "MainCanvas/AlertTips (hidden)");
        // Offline the loaded tab opens; the empty one is refused and the highlight stays.
        Shown(s[10], "Text \"网络连接已断开，请检查网络设置\"");
        Shown(s[10], "Label \"1 / 2\"");
        Shown(s[10], "Tab(Clone)#2 #1EBEFF");
        Shown(s[10], "Tab(Clone)#6 #454545");
        // The refused switch to the empty tab leaves no event+1 record.
        Assert.DoesNotContain("VR_QJ+VR_YG", run.JavaLog());
    }

    [Fact]
    public void PageForwardBackAndFirstPage()
    {
        // Starting on tab 2's page 1 of 2, the steps are: forward, back, then forward again and
        // BackFirst.
        string[] s = Steps(new AppRun().Run("Main", Tab(2), "gaze " + M + "PageBar/Forward", "show " + M + "HorizPage",
            "show " + M + "PageBar", "gaze " + M + "PageBar/Back", "show " + M + "PageBar",
            "gaze " + M + "PageBar/Forward", "gaze " + M + "PageBar/BackFirst", "show " + M + "PageBar"));

        Assert.Equal(new[] { "环球潜水日记", "热气球上的日出" }, Titles(s[3]));
        // On the last page, Forward is not in the dump but BackFirst is.
        Shown(s[4], "Label \"2 / 2\"");
        Shown(s[4], "BackFirst");
        NotShown(s[4], "Forward");
        Shown(s[6], "Label \"1 / 2\"");
        // Back to page 1, Back is no longer shown.
        NotShown(s[6], "Back");
        // BackFirst from page 2 lands on page 1 and hides itself.
        Shown(s[9], "Label \"1 / 2\"");
        NotShown(s[9], "BackFirst");
    }

    // HOTCAST has 109 items, 100 a server page: pages 1-9 are loaded, page 10 needs server page 2.
    [Fact]
    public void ForwardPastLoadedPagesNeedsNetworkAndNextServerPageIsFetched()
    {
        // Offline, a look held 8.5 s on Forward is expected to page from 1 up to 9 and stop there
        // with the offline tip. After wifi returns, one gaze reaches page 10.
        string[] s = Steps(new AppRun().Run("Main", Tab(5), "net none", "look " + M + "PageBar/Forward", "wait 8.5",
            "show MainCanvas", "away " + M + "PageBar/Forward", "net wifi", "wait 2.5",
            "gaze " + M + "PageBar/Forward", "show " + M));

        // Loading 9 pages from 100 items fits only 12 a page (8 × 12 < 100 ≤ 9 × 12). 109 items
        // then make 10 pages with 109 − 108 = 1 item on the last.
        Shown(s[5], "Label \"9 / 10\"");
        Shown(s[5], "Text \"网络连接已断开，请检查网络设置\"");
        Shown(s[10], "Label \"10 / 10\"");
        Assert.Equal(new[] { "热播片段106" }, Titles(s[10]));
    }

    [Fact]
    public void SecondMenuChoiceShownMarkedAndRemembered()
    {
        AppRun run = new AppRun();
        // s[3] comes right after choosing Item3; s[6] comes after leaving for tab 1 and coming
        // back to tab 2.
        string[] s = Steps(run.Run("Main", Tab(2), "gaze " + M + "SecondMenu/Item3", "show " + M, Tab(1), Tab(2), "show " + M));

        // The tiles show long titles cut to six characters plus "...", as in "高空蹦极第一...".
        string[] extreme = { "翼装飞越天门山", "极限摩托越野", "高空蹦极第一...", "冲浪少年", "雪山速降", "悬崖跳水" };
        // The same list, mark and tab highlight after the round trip show that the choice was
        // kept.
        foreach (int i in new[] { 3, 6 })
        {
            Assert.Equal(extreme, Titles(s[i]));
            Shown(s[i], "Item3 #1EBEFF");
            Shown(s[i], "TextMeshPro Text \"全部\" #FFFFFF99");
            Shown(s[i], "Tab(Clone)#2 #1EBEFF");
        }
        // The sub-category choice is recorded as event+11 with the chosen code twice.
        Assert.Contains("event+11+VR_QJ_JX+VR_QJ_JX\n", run.JavaLog());
    }

    [Fact]
    public void SortChoiceShowsItsListKeptForSubCategoriesAndRevertsWhenLookedAway()
    {
        AppRun run = new AppRun();
        // Steps: sort by Item3 (score, s[3]), then pick sub-category Item2 (s[5]). Then look at
        // Item2 of the sort menu for 0.5 s without selecting it, and pick sub-category Item1
        // (s[10]).
        string[] s = Steps(run.Run("Main", Tab(2), "gaze " + M + "SortMenu/Item3", "show " + M,
            "gaze " + M + "SecondMenu/Item2", "show " + M + "HorizPage",
            "look " + M + "SortMenu/Item2", "wait 0.5", "away " + M + "SortMenu/Item2", "gaze " + M + "SecondMenu/Item1", "show " + M));

        // Twelve titles fill page 1 of 2.
        string[] byScore = { "冰岛极光之夜", "翼装飞越天门山", "敦煌月牙泉", "雪山速降", "云端漫步张家界", "高空蹦极第一...",
            "海底珊瑚世界", "环球潜水日记", "极限摩托越野", "冲浪少年", "热气球上的日出", "江南水乡夜游" };
        Assert.Equal(byScore, Titles(s[3]));
        Shown(s[3], "Label \"1 / 2\"");
        Shown(s[3], "TextMeshPro Text \"评分\"");
        Shown(s[3], "TextMeshPro Text \"最新\" #FFFFFF99");
        // The sub-category keeps the score order: its first five titles appear in byScore in the
        // same order.
        Assert.Equal(new[] { "冰岛极光之夜", "敦煌月牙泉", "云端漫步张家界", "海底珊瑚世界", "江南水乡夜游", "草原星空延时" }, Titles(s[5]));
        // "hot" was only looked at: the channel is still sorted by score.
        Assert.Equal(byScore, Titles(s[10]));
        Shown(s[10], "TextMeshPro Text \"最热\" #FFFFFF99");
        Shown(s[10], "TextMeshPro Text \"评分\"");
        string log = run.JavaLog();
        // The only sort record is event+12 for score; the look at the hot sort sent nothing.
        Assert.Contains("event+12+VR_QJ+score\n", log);
        Assert.DoesNotContain("+hot", log);
    }

    [Fact]
    public void EachReturnToRecommendedShowsTheNextSixWrappingAround()
    {
        // s[3] and s[6] are the recommended tiles after the first and second return to tab 1.
        string[] s = Steps(new AppRun().Run("Main", Tab(2), Tab(1), "show " + M + "TJPage", Tab(2), Tab(1), "show " + M + "TJPage"));

        Assert.Equal(new[] { "云端漫步张家界", "江南水乡夜游", "高空蹦极第一...", "悬崖跳水", "冰岛极光之夜", "海岛潜水专题" }, Titles(s[3]));
        // The last two titles repeat the first two of s[3]. The list has run out after four more
        // titles and started over, so with six a batch the recommended list holds ten.
        Assert.Equal(new[] { "星空音乐节现场", "暑期会员特惠", "山河故梦", "奇妙旅行团", "云端漫步张家界", "江南水乡夜游" }, Titles(s[6]));
    }

    [Fact]
    public void QuitCountsDownHoldsOnCancelAndQuits()
    {
        // Indices: s[2] is the dump after Quit; s[5] comes 1.2 s into a look at the confirm; s[7]
        // comes 0.5 s later; s[10] comes 4 s after a second Quit; s[11] is the last wait.
        string output = new AppRun().Run("Main", "gaze " + M + "Quit", "show MainCanvas", "look MainCanvas/QuitAppConfirm", "wait 1.2",
            "show MainCanvas/QuitAppConfirm", "wait 0.5", "show MainCanvas", "gaze " + M + "Quit", "wait 4", "show MainCanvas/QuitAppConfirm", "wait 1");
        string[] s = Steps(output);

        // The Main panel is dimmed to alpha 0.4 behind the confirm.
        Shown(s[2], "Main alpha 0.4");
        Shown(s[2], "Tip \"正在退出VR界面, 请摘下头盔 (5s)\"");
        // Two ticks have passed while the gaze rested on cancel.
        Shown(s[5], "Tip \"正在退出VR界面, 请摘下头盔 (5s)\"");
        // After 1.7 s of looking at it, the confirm has closed and Main is back.
        NotShown(s[7], "QuitAppConfirm");
        Shown(s[7], "Main");
        // Four seconds into the second countdown the app has not quit yet.
        Assert.DoesNotContain("app quit", s[9]);
        // 5 s − 4 s leaves 1 s on the tip.
        Shown(s[10], "Tip \"正在退出VR界面, 请摘下头盔 (1s)\"");
        // The remaining second ends the countdown and the host prints "app quit".
        Assert.EndsWith("app quit", s[11].TrimEnd());
    }

    [Fact]
    public void GazedTileShowsButtonsAndWholeTitle()
    {
        // Steps: look at and away from a recommended tile, look at a second one, then on tab 2
        // look at and away from HorizPage/Item6.
        string[] s = Steps(new AppRun().Run("Main", "look " + M + "TJPage/Item1", "show " + M + "TJPage/Item1", "away " + M + "TJPage/Item1",
            "show " + M + "TJPage/Item1", "look " + M + "TJPage/Item2", "show " + M + "TJPage/Item2", Tab(2),
            "look " + M + "HorizPage/Item6", "show " + M + "HorizPage/Item6", "away " + M + "HorizPage/Item6", "show " + M + "HorizPage/Item6"));

        Shown(s[2], "DetailButton");
        Shown(s[2], "PlayButton");
        NotShown(s[4], "DetailButton");
        NotShown(s[4], "PlayButton");
        // A topic: the detail button only.
        Shown(s[6], "DetailButton");
        NotShown(s[6], "PlayButton");
        // While gazed, the tile's title is whole.
        Assert.Equal(new[] { "高空蹦极第一视角" }, Titles(s[9]));
        // Once the gaze leaves, it is cut back to six characters and "...".
        Assert.Equal(new[] { "高空蹦极第一..." }, Titles(s[11]));
    }

    [Fact]
    public void TileCornerLabelsLiveTimesAndPlayOnlyWithoutMediaPage()
    {
        // Dumps checked: s[2] (tab 1, Item3 gazed), s[6] (tab 2 sorted by Item2), s[8] (tab 1
        // again). Then on tab 4: s[11], s[14] and s[16] around Item1 and Item3. Last comes s[19]
        // (tab 5, Item4 gazed).
        string[] s = Steps(new AppRun().Run("Main", "look " + M + "TJPage/Item3", "show " + M + "TJPage", "away " + M + "TJPage/Item3",
            Tab(2), "gaze " + M + "SortMenu/Item2", "show " + M + "HorizPage/Item6", Tab(1), "show " + M + "TJPage", Tab(4),
            "look " + M + "HorizPage/Item1", "show " + M + "HorizPage/Item1", "away " + M + "HorizPage/Item1",
            "look " + M + "HorizPage/Item3", "show " + M + "HorizPage/Item3", "away " + M + "HorizPage/Item3", "show " + M + "HorizPage",
            Tab(5), "look " + M + "HorizPage/Item4", "show " + M + "HorizPage/Item4"));

        // Recommended: VIP, live (on air while gazed); later 3D and 360; another tab shows no type label.
        Shown(s[2], "VideoType [Texture/NewMenu/VIP_poster]");
        Shown(s[2], "VideoType [Texture/NewMenu/label_onlive]");
        NotShown(s[6], "VideoType");
        Shown(s[8], "VideoType [Texture/NewMenu/label_3D]");
        Shown(s[8], "VideoType [Texture/NewMenu/label_360]");
        // Live shows outside their times: a tip and no buttons, hidden when the gaze leaves.
        string start = DateTime.Today.AddDays(3).ToString("yyyy/MM/dd", CultureInfo.InvariantCulture);
        Shown(s[11], "Text \"开播时间：" + start + " 00:00\"");
        NotShown(s[11], "PlayButton");
        Shown(s[14], "Text \"已结束\"");
        NotShown(s[14], "DetailButton");
        // The tip has gone with the gaze.
        NotShown(s[16], "TipImage");
        // The third tile showed a VIP item of 全景's 最热 sort: the show on air is labelled live, the
        // ended one not at all.
        Assert.Contains("Title \"星空音乐节现场\"\n    VideoType [Texture/NewMenu/label_live]\n  Item3\n", s[16].Replace("\r", ""));
        // The last tile ends with its title and has no VideoType line.
        Assert.EndsWith("Title \"城市马拉松直播\"", s[16].Replace("\r", "").TrimEnd());
        // No media page: the play button only.
        Shown(s[19], "PlayButton");
        NotShown(s[19], "DetailButton");
    }
}
