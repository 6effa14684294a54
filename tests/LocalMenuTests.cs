/*
 * Drives the host through the local menu's tabs with scripted gaze, look, show and wait commands.
 * It checks the printed scene tree, the files in the run's data folder and the Java side's log.
 * Several tests call Run more than once on one AppRun, so a later start reads the data the earlier
 * one saved. RunOffline repeats such a start with the content host redirected. The assist test
 * also switches the shared test server's PC answer from a background task while the host runs.
 */
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Xunit;
using static AppRun;

// History, favourites, local files, the PC assist and the account page, through the host.
// Where a test records favourites in this process (GlobalCollectionRecord) into the run's data
// folder, the host is the next start.
public class LocalMenuTests
{
    /// <summary>
    /// Path prefixes used by the commands: Main is the main canvas, Menu holds the local menu
    /// buttons, and Page is the horizontal list that the History, Collection and Local tabs fill.
    /// </summary>
    const string Main = "MainCanvas/Main/", Menu = "MainCanvas/Main/LocalMenu/", Page = "MainCanvas/Main/HorizPage/";

    // What "show PATH" printed.
    static string Shown(string output, string path, int nth = 1)
    {
        // Picks the printout of the nth "show PATH" command out of the whole output through After,
        // so nth = 2 is the second time the same path was shown.
        return After(output, "show " + path, nth);
    }

    static void UseData(AppRun run)
    {
        // persistentDataPath must point at the run's folder before both LoadRecordsInfo calls, so
        // the in-process record singletons read and later write the same files that the host reads
        // at its next start.
        UnityEngine.Application.persistentDataPath = run.DataDir;
        GlobalPlayRecord.getInstance().LoadRecordsInfo();
        GlobalCollectionRecord.getInstance().LoadRecordsInfo();
    }

    [Fact]
    public void HistoryListsPlayedMoviesOnNextStartAndOffline()
    {
        AppRun run = new AppRun();
        string tj = Main + "TJPage/", c = "UICanvas/Controller/";
        // DSJ01 (episodic) played from the recommended tab and left, then QJ07 from the panorama tab, 5 s longer.
        Assert.DoesNotContain("error", run.Run("Main", "look " + tj + "Item5", "gaze " + tj + "Item5/PlayButton", "gaze " + c + "Container/Exit",
            "gaze " + Main + "TabPanel/Tab(Clone)#2", "look " + Page + "Item3", "gaze " + Page + "Item3/PlayButton", "wait 5",
            "gaze " + c + "Container_new/detailMenus/Exit"));
        // The host saves each movie's play position under its code in this file when the player is
        // left.
        string record = File.ReadAllText(Path.Combine(run.DataDir, "PLAY_RECORD.TXT"));
        // Pulls the saved position for a code out of the JSON text and turns milliseconds into
        // whole seconds, e.g. "12000" gives 12; int.Parse throws if the code has no entry.
        int Reached(string code) => int.Parse(Regex.Match(record, code + "\",\"position\":\"(\\d+)\"").Groups[1].Value) / 1000;

        // Shows the History list, then the tip under each tile while it is looked at; away ends
        // the look on Item1 before Item2 is looked at.
        string[] look = { "gaze " + Menu + "History", "show " + Page, "look " + Page + "Item1", "show " + Page + "Item1/TipImage",
            "away " + Page + "Item1", "look " + Page + "Item2", "show " + Page + "Item2/TipImage" };
        // The same commands run once against the content server and once offline; both must list
        // the history from the saved file, the later play first.
        foreach (string output in new[] { run.Run("Main", look), RunOffline(run, look) })
        {
            Assert.Equal(new[] { "翼装飞越天门山", "山河故梦" }, Titles(Shown(output, Page)));
            // The tip for QJ07 is expected to show five seconds less than the saved position, with
            // two digits: a saved 9000 gives 9 - 5 = 4, shown as "00 : 00 : 04".
            Assert.Contains($"\"观看至：00 : 00 : {Reached("QJ07") - 5:00}\"", Shown(output, Page + "Item1/TipImage"));
            // DSJ01 is episodic, so its tip carries the episode as well as the time.
            Assert.Contains($"\"观看至 1集 00:00:{Reached("DSJ01"):00}\"", Shown(output, Page + "Item2/TipImage"));
            Assert.DoesNotContain("error", output);
        }
    }

    // The next start with the content server out of reach.
    static string RunOffline(AppRun run, params string[] commands)
    {
        // The override lasts only for this call; finally removes it even if Run throws, so later
        // runs on the same AppRun reach the content server again.
        run.Env["VR_MEDIA_HOST"] = "http://127.0.0.1:9/";
        try { return run.Run("Main", commands); }
        finally { run.Env.Remove("VR_MEDIA_HOST"); }
    }

    [Fact]
    public void FavouritesFetchedAtStartAndDiscollectedInTheTab()
    {
        AppRun run = new AppRun();
        UseData(run);
        // Records both favourites into the run's data folder before the host's first start, each
        // with CurrentMv set to the movie being collected.
        foreach (string code in new[] { "DSJ01", "QJ07" })
        {
            CurrentMovie.getInstance().CurrentMv = new MovieVo { code = code };
            GlobalCollectionRecord.getInstance().collect(code, true);
        }

        // Discollects Item1 from the open tab, shows the page again, then leaves through BackMain
        // and reopens the tab.
        string output = run.Run("Main", "gaze " + Menu + "Collection", "show " + Page, "look " + Page + "Item1",
            "gaze " + Page + "Item1/CollectButton", "show " + Page, "away " + Page + "Item1",
            "gaze " + Main + "BackMain", "gaze " + Menu + "Collection", "show " + Page);

        Assert.Equal(new[] { "翼装飞越天门山", "山河故梦" }, Titles(Shown(output, Page)));
        // After the discollect the button turns to the normal texture, but the second listing
        // still holds both titles; only the reopened tab, the third listing, drops the first.
        Assert.Contains("CollectButton [Texture/NewMedia/details_collect_normalpng]", Shown(output, Page, 2));
        Assert.Equal(new[] { "翼装飞越天门山", "山河故梦" }, Titles(Shown(output, Page, 2)));
        Assert.Equal(new[] { "山河故梦" }, Titles(Shown(output, Page, 3)));
        Assert.DoesNotContain("error", output);

        // Offline at the next start: the list saved when the tab was last brought in line.
        output = RunOffline(run, "gaze " + Menu + "Collection", "show " + Page);
        Assert.Equal(new[] { "山河故梦" }, Titles(Shown(output, Page)));
    }

    [Fact]
    public void FavouritesCollectedOnTheDetailPageAndInThePlayerAreListed()
    {
        string d = "UICanvas/Controller/Container_new/detailMenus/";
        // Collects DSJ01 on its detail page and QJ07 in the player's detail menu, then expects
        // both on the Collection tab in the same run.
        string output = new AppRun().Run("Main", "look " + Main + "TJPage/Item5", "gaze " + Main + "TJPage/Item5/DetailButton",
            "gaze MainCanvas/MediaPage/Info/Collect", "gaze MainCanvas/MediaPage/Close", "gaze " + Main + "TabPanel/Tab(Clone)#2",
            "look " + Page + "Item3", "gaze " + Page + "Item3/PlayButton", "gaze " + d + "Collect", "gaze " + d + "Exit",
            "gaze " + Menu + "Collection", "show " + Page);

        Assert.Equal(new[] { "翼装飞越天门山", "山河故梦" }, Titles(Shown(output, Page)));
        Assert.DoesNotContain("error", output);
    }

    [Fact]
    public void LocalFilesListedTheirTypeKeptAndPlayedOffline()
    {
        AppRun run = new AppRun();
        // Creates the files in the phone's video folder and returns its path; notes.txt is not a
        // video, and the names are given out of order.
        string videos = run.LocalVideos("b.avi", "a.mp4", "notes.txt", "c.rmvb");

        string output = run.Run("Main", "gaze " + Menu + "Local", "show " + Main);
        // Only the video files are listed, sorted by name.
        Assert.Equal(new[] { "a.mp4", "b.avi", "c.rmvb" }, Titles(Shown(output, Main)));
        Assert.Contains("\"本地播放\"", Shown(output, Main));
        // Opening a non-empty local tab logs this line; the empty-tab test checks that it does not
        // appear without files.
        Assert.Contains("event+15+VR_TJ+Android+3\n", run.JavaLog());

        // In the player the first file is switched to 360 (VideoTypeTrigger saves the local tab).
        UnityEngine.Application.persistentDataPath = run.DataDir;
        // data[0] is a.mp4, first in name order; the written tab is what the next start reads for
        // the file's type.
        TabInfo local = JsonUtils.UnSerializeMediaInfo(SystemConfig.BDBFCode);
        local.data[0].type = "360";
        JsonUtils.SerializeMediaInfo(SystemConfig.BDBFCode, local);

        // With the network off it plays from the phone, in the scene of its type.
        output = run.Run("Main", "net none", "gaze " + Menu + "Local", "show " + Page + "Item1", "look " + Page + "Item1",
            "gaze " + Page + "Item1/PlayButton", "show VideoManager");
        Assert.Contains("VideoType [Texture/NewMenu/label_360]", Shown(output, Page + "Item1"));
        Assert.Contains("scene 360MoviePlay", After(output, "gaze " + Page + "Item1/PlayButton"));
        Assert.Contains("player PLAYING file://" + videos + "/a.mp4", Shown(output, "VideoManager"));
    }

    [Fact]
    public void AccountPageAndBackToTheTabItCameFrom()
    {
        // Opens Account from tab 2 and goes back, then does the same from tab 5; each BackMain
        // must restore the tab the account page was opened from.
        string output = new AppRun().Run("Main", "gaze " + Main + "TabPanel/Tab(Clone)#2", "gaze " + Menu + "Account",
            "show " + Main, "gaze " + Main + "BackMain", "show " + Main,
            "gaze " + Main + "TabPanel/Tab(Clone)#5", "gaze " + Menu + "Account", "gaze " + Main + "BackMain", "show " + Main);

        string account = Shown(output, Main);
        // Substring from the first newline drops the printout's path line, so the account page
        // must hold exactly these children.
        Assert.Equal("\n  CopyRight \"\"\n  BackMain\n  AccountInfo", account.Substring(account.IndexOf('\n')));
        string back = Shown(output, Main, 2);
        Assert.Contains("CopyRight \"本栏目内容由星河影像提供\"", back);
        Assert.Contains("\n  TabPanel", back);
        Assert.Contains("\n  LocalMenu", back);
        // Tab 2's content and the local menu are back, and tab 2 shows no TabRawImage.
        Assert.Contains("冰岛极光之夜", back);
        Assert.DoesNotContain("AccountInfo", back);
        Assert.DoesNotContain("TabRawImage", back);
        // The page restored after leaving from tab 5 has a TabRawImage, which tab 2 lacks.
        Assert.Contains("\n  TabRawImage\n", Shown(output, Main, 3));
        Assert.Contains("翼装飞越天门山", Shown(output, Main, 3));
    }

    // Sets the assist online or not `delayMs` after the Java side's log holds `count` lines with
    // `marker` (clear of a refresh that the step marked may have started).
    static Task AssistWhen(AppRun run, string marker, int count, bool online, int delayMs)
    {
        // Task.Run lets the caller go on into run.Run, which blocks until the host exits, while
        // this loop watches the log alongside it.
        return Task.Run(() =>
        {
            Stopwatch clock = Stopwatch.StartNew();
            // Polls the Java log every 20 ms until marker appears count times; after 30 s it stops
            // waiting and switches anyway.
            while (Regex.Matches(run.JavaLog(), Regex.Escape(marker)).Count < count && clock.ElapsedMilliseconds < 30000)
                Thread.Sleep(20);
            Thread.Sleep(delayMs);
            // The server is shared by the whole test run, so callers set AssistOnline back in a
            // finally.
            AppRun.Server.AssistOnline = online;
        });
    }

    // Whether the discovery port is this test run's server (another process may hold it).
    static bool DiscoveryIsOurs()
    {
        using (HttpClient http = new HttpClient())
        {
            try
            {
                // Seeing the reply change both ways with the toggle shows this process controls
                // the port; a reply that ignores the toggle comes from another process.
                AppRun.Server.AssistOnline = false;
                // .Result wraps a failed request in AggregateException, which the catch counts as
                // not ours.
                bool off = !http.GetStringAsync("http://127.0.0.1:8808/multicast/").Result.Contains("hostname");
                AppRun.Server.AssistOnline = true;
                return off && http.GetStringAsync("http://127.0.0.1:8808/multicast/").Result.Contains("hostname");
            }
            catch (System.AggregateException) { return false; }
        }
    }

    [Fact]
    public void AssistGuidePanelsPageAndRefresh()
    {
        // Another process holding the discovery port answers with its own PC, not ours to switch.
        if (!DiscoveryIsOurs()) return;
        AppRun run = new AppRun();
        try
        {
            // The PC answers; it goes away once a sub-category's page is shown.
            Task off = AssistWhen(run, "event+11+", 1, false, 1000);
            // First start: the guide shows, IKnow leads to the success list, and Item2 opens that
            // category's page. A second after event+11 is logged, the PC goes away, so the show
            // after wait 4.5 finds the Fail panel.
            string output = run.Run("Main", "gaze " + Menu + "FeiPing", "show " + Main, "gaze " + Main + "VRAssist/Guide/Panel/IKnow",
                "show " + Main + "VRAssist", "gaze " + Main + "VRAssist/Success/Item2", "show " + Main, "wait 4.5", "show " + Main);
            // Waits for the switch so it cannot land in the next run.
            off.Wait();

            Assert.Equal("\n  CopyRight \"\"\n  VRAssist\n    Guide\n      Panel\n        IKnow\n  BackMain\n  VRAssistLoader",
                Shown(output, Main).Substring(Shown(output, Main).IndexOf('\n')));
            Assert.Contains("event+13+4+test\n", run.JavaLog());
            string success = Shown(output, Main + "VRAssist");
            Assert.DoesNotContain("Guide", success);
            Assert.Contains("TextMeshPro Text \"电影\"", success);
            Assert.Contains("TextMeshPro Text \"全景\"", success);
            string page = Shown(output, Main, 2);
            Assert.Contains("VRDevice \"连接设备：书房电脑\"", page);
            Assert.Equal(new[] { "家庭旅行录像", "毕业典礼" }, Titles(page));
            Assert.Equal(2, Regex.Matches(page, "BigPic \\(picture\\)").Count);
            Assert.DoesNotContain("LocalMenu", page);
            Assert.DoesNotContain("error", output);
            Assert.Contains("    Fail\n", Shown(output, Main, 3));
            Assert.DoesNotContain("HorizPage", Shown(output, Main, 3));

            // Next start: no guide; the PC is away, then comes back; back returns to the tab.
            Task on = AssistWhen(run, "event+1+", 3, true, 0);
            output = run.Run("Main", "gaze " + Menu + "FeiPing", "show " + Main + "VRAssist", "wait 4.5", "show " + Main + "VRAssist",
                "gaze " + Main + "BackMain", "show " + Main);
            on.Wait();
            Assert.Equal("\n  Fail", Shown(output, Main + "VRAssist").Substring(Shown(output, Main + "VRAssist").IndexOf('\n')));
            Assert.Contains("  Success\n", Shown(output, Main + "VRAssist", 2));
            Assert.Contains("Label \"推荐\"", Shown(output, Main));
            Assert.DoesNotContain("VRAssist", Shown(output, Main));
        }
        finally
        {
            // Restores the shared server's default for other tests, even when an assertion fails.
            AppRun.Server.AssistOnline = true;
        }
    }

    [Fact]
    public void EmptyHistoryFavouritesAndLocalTabs()
    {
        // Builds twelve commands: for History, Collection and Local in turn, open the tab, show
        // Main and the alert, then go back.
        string[] commands = new[] { "History", "Collection", "Local" }
            .SelectMany(item => new[] { "gaze " + Menu + item, "show " + Main, "show MainCanvas/AlertTips", "gaze " + Main + "BackMain" }).ToArray();
        AppRun run = new AppRun();
        string output = run.Run("Main", commands);

        // The ith show of Main and of AlertTips belongs to the ith tab in that order; with no data
        // no list page opens, and each tab shows the empty-content alert.
        for (int i = 1; i <= 3; i++)
        {
            Assert.DoesNotContain("Page", Shown(output, Main, i));
            Assert.Contains("BackMain", Shown(output, Main, i));
            Assert.Contains("\"抱歉，暂时没有内容哦！请去其他频道观看节目！\"", Shown(output, "MainCanvas/AlertTips", i));
        }
        // With no local files the Local tab logs no event+15 line, unlike the test with files.
        Assert.DoesNotContain("event+15", run.JavaLog());
        Assert.DoesNotContain("error", output);
    }
}
