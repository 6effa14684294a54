/*
 * Checks the media page opened from the recommended tab's tiles, with its related list, episodes,
 * qualities and favourites, as well as topics, ads and playing from tiles. It scripts the host and
 * asserts on the printed tree and the Java side's log. Tests seed the play record by writing
 * PLAY_RECORD.TXT before the host starts. RunWithOutage instead keeps one host process open and
 * feeds it batches through Feed. Between batches it stops and restarts its own content server to
 * exercise the error page's retry.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;
using static AppRun;

// The media page, topics, ads and playing from a tile (UIItemDetailBtn, MediaPageLoader, MediaInfoInit,
// BitRateItem, EpisodeInfoInit, RecommendManager, MediaPlayUtil, QuitAppConfirm, BackMain).
public class MediaPageTests
{
    /// <summary>
    /// Tj is the recommended tab's tile list, and Page is the media page opened from a tile's
    /// detail button.
    /// </summary>
    const string Tj = "MainCanvas/Main/TJPage/", Page = "MainCanvas/MediaPage/";

    // Look at a tile, then gaze at its detail button (two command lines). TJ's first batch: 1 QJ01,
    // 2 topic, 3 ZB01 (live), 4 ad, 5 DSJ01, 6 ZY01.
    static string Open(string tile, string button = "DetailButton")
    {
        // Returns two commands joined by a newline, so they fill one argument of Run or one batch
        // of RunWithOutage.
        return "look " + tile + "\ngaze " + tile + "/" + button;
    }

    static void Records(AppRun run, string json)
    {
        // Overwrites the run's play record before the host starts; positions are in milliseconds,
        // so 125000 is 125 s, shown as 00:02:05.
        File.WriteAllText(Path.Combine(run.DataDir, "PLAY_RECORD.TXT"), json);
    }

    [Fact]
    public void DetailPageShowsTheMovieAndReportsItsOpening()
    {
        AppRun run = new AppRun();
        Records(run, "[{\"code\":\"QJ05\",\"position\":\"125000\",\"episode\":-1}]");
        // Opens DSJ01 from tile 5, then QJ05 from the detail page's related Item2.
        string output = run.Run("Main", Open(Tj + "Item5"), "show MainCanvas",
            Open(Page + "Recommend/Items/Item2"), "show " + Page);

        string dsj = After(output, "show MainCanvas");
        // The detail page takes Main's place in the canvas printout.
        Assert.DoesNotContain("\n  Main", dsj);
        Assert.Contains("Title \"山河故梦\"\n      Year \"2023\"\n      Duration \"14集\"\n      Dot2\n      Genre \"古装\"\n      Playback \" \"\n"
            + "      Director \"导演 :\"\n      Director2 \"周启明\"\n      Player \"主演 :\"\n      Player2 \"沈言,林知夏,高远,苏晚晴\"\n      Desc \"简介 :\"\n", dsj);
        // Desc2 is cut to a fixed length: the opening text, exactly 59 further non-quote
        // characters, then an ellipsis.
        Assert.Matches("Desc2 \"乱世之中[^\"]{59}\\.\\.\\.\"", dsj);
        Assert.Equal("red red red red empty", Stars(dsj));
        Assert.Contains("BitRate#1 [Texture/NewMedia/bg_chosen]\n        TextMeshPro Text \"标清\"\n      BitRate#2 [Texture/NewMedia/bg_normal]\n        TextMeshPro Text \"高清\" #FFFFFF99\n"
            + "      BitRate#3 [Texture/NewMedia/bg_normal]\n        TextMeshPro Text \"超清\" #FFFFFF99", dsj);
        Assert.Contains("BigPic (picture)", dsj);

        // A related movie: 7.0 gives three and a half stars, its two qualities, its saved position, no tags.
        string qj = After(output, "show " + Page);
        Assert.Contains("Title \"江南水乡夜游\"\n    Year \"2022\"\n    Duration \"25分钟\"\n    Dot2\n    Genre \"人文\"\n    Playback \"已观看至00:02:05\"", qj);
        Assert.Equal("red red red half empty", Stars(qj));
        Assert.DoesNotContain("BitRate#3", qj);
        // QJ05's own related list is scaled to zero.
        Assert.Contains("  Recommend (scaled to 0)", qj);
        string url = AppRun.Server.ContentUrl;
        // The whole log must match: each detail opening logs an event+16, an event+4 and a preload
        // of the 1300 quality, first for DSJ01 and then for QJ05.
        Assert.Equal("onResume\nevent+16+0+DSJ01+1\nevent+4+VR_TJ+1\npreLoad " + url + "video/DSJ01_1300.mp4 false 1300\n"
            + "event+16+0+QJ05+0\nevent+4+VR_TJ+1\npreLoad " + url + "video/QJ05_1300.mp4 false 1300\n", run.JavaLog());
    }

    static string Stars(string shown)
    {
        // Lists each star's texture suffix in tree order, e.g. "red red red half empty" for a 7.0
        // rating.
        return string.Join(" ", Regex.Matches(shown, @"Star#\d \[Texture/NewMedia/star_(\w+)\]").Select(m => m.Groups[1].Value));
    }

    [Fact]
    public void DetailFailureShowsRetryAndRetryLoadsOnceTheServerAnswers()
    {
        // The middle argument runs while the server is down and the last after it is back, so the
        // detail page fails and Retry is gazed only after the restart.
        string output = RunWithOutage("look " + Tj + "Item5", "gaze " + Tj + "Item5/DetailButton\nshow " + Page + "Error",
            "gaze " + Page + "Error/Items/Retry\nshow " + Page + "Error\nwait 1\nshow " + Page + "Error\nshow " + Page + "Info/Title");

        // Retry first shows its button, then Loading; a second later the error panel is hidden and
        // the title is printed.
        Assert.EndsWith(Page + "Error\n  Items\n    Retry", After(output, "show " + Page + "Error"));
        Assert.EndsWith(Page + "Error\n  Loading", After(output, "show " + Page + "Error", 2));
        Assert.Contains(Page + "Error (hidden)", After(output, "show " + Page + "Error", 3));
        Assert.Contains("Title \"山河故梦\"", output);
    }

    // The host against a content server of its own that is away for the middle commands.
    static string RunWithOutage(string before, string away, string after)
    {
        // Port 0 lets the system pick a free port; the restart below reuses that port, so the
        // host's URL stays valid.
        MediaServer.Server server = MediaServer.Server.Start(0, 0);
        AppRun run = new AppRun();
        run.Env["VR_MEDIA_HOST"] = server.ContentUrl;
        StringBuilder output = new StringBuilder();
        using (Process p = run.Start("Main"))
        {
            // Drains standard error in the background so the host cannot stall on it while
            // standard output is read line by line.
            p.BeginErrorReadLine();
            try
            {
                Feed(p, output, before);
                // Stops the server; the Start call below brings it up again on the same port.
                server.Dispose();
                Feed(p, output, away);
                server = MediaServer.Server.Start(new Uri(server.ContentUrl).Port, 0);
                Feed(p, output, after);
                // Closing standard input ends the command stream; whatever the host still prints
                // is appended before waiting for its exit.
                p.StandardInput.Close();
                output.Append(p.StandardOutput.ReadToEnd());
            }
            finally
            {
                server.Dispose();
                // A host still running after 10 s is killed along with its child processes.
                if (!p.WaitForExit(10000)) p.Kill(true);
            }
        }
        return output.ToString();
    }

    // Writes the commands and reads what the host prints until it has done them.
    static void Feed(Process p, StringBuilder output, string commands)
    {
        // The trailing wait 0.01 marks the end of the batch: its echo "waited 0.01 s" shows the
        // host has done every command before it.
        p.StandardInput.WriteLine(commands + "\nwait 0.01");
        p.StandardInput.Flush();
        // Reading stops at that echo, which is not kept, or at end of output if the host exits.
        string line;
        while ((line = p.StandardOutput.ReadLine()) != null && line != "waited 0.01 s") output.Append(line).Append('\n');
    }

    [Fact]
    public void CloseShowsMainOnTheSamePage()
    {
        AppRun run = new AppRun();
        // Shows the tab, opens DSJ01, closes the page and shows the tab again; both printouts must
        // be equal.
        string output = run.Run("Main", "show " + Tj, Open(Tj + "Item5"), "gaze " + Page + "Close", "show " + Tj, "show " + Page);

        Assert.Equal(After(output, "show " + Tj), After(output, "show " + Tj, 2));
        Assert.Contains(Page + " (hidden)", output);
        // Closing logs event+7 as the last line.
        Assert.EndsWith("event+7+VR_TJ+1+False\n", run.JavaLog());
    }

    [Fact]
    public void QualityChangeIsMarkedSavedPreloadedAndReported()
    {
        AppRun run = new AppRun();
        // BitRate#1 is already chosen for DSJ01, so gazing it selects nothing. BitRate#3 is chosen
        // next, and after Close, ZB01 from tile 3 is opened.
        string output = run.Run("Main", Open(Tj + "Item5"), "gaze " + Page + "Info/BitRate#1", "gaze " + Page + "Info/BitRate#3", "show " + Page + "Info",
            "gaze " + Page + "Close", Open(Tj + "Item3"), "show " + Page + "Info");

        Assert.Contains("BitRate#1: nothing to select", output);
        string shown = After(output, "show " + Page + "Info");
        Assert.Contains("BitRate#1 [Texture/NewMedia/bg_normal]\n    TextMeshPro Text \"标清\" #FFFFFF99", shown);
        Assert.Contains("BitRate#3 [Texture/NewMedia/bg_chosen]\n    TextMeshPro Text \"超清\"\n", shown);
        // The next movie has 1300 and 2500: the one nearest to the saved 4000.
        Assert.Contains("BitRate#2 [Texture/NewMedia/bg_chosen]\n    TextMeshPro Text \"高清\"\n", After(output, "show " + Page + "Info", 2));
        string url = AppRun.Server.ContentUrl;
        // Choosing 4000 preloads that file and logs the change from 1300 to 4000.
        Assert.Contains("preLoad " + url + "video/DSJ01_4000.mp4 false 4000\nevent+5+VR_TJ+1+1300+4000\n", run.JavaLog());
        Assert.Contains("preLoad " + url + "video/ZB01_2500.mp4 false 2500\n", run.JavaLog());
    }

    [Fact]
    public void EpisodesPageFromTheCurrentOneAndChoosingOnePlaysIt()
    {
        AppRun run = new AppRun();
        // Saved episode 11 at 3725000 ms is shown as 12集 at 01:02:05, since 3725 s is 1 h 2 min 5
        // s.
        Records(run, "[{\"code\":\"DSJ01\",\"position\":\"3725000\",\"episode\":11}]");
        string eps = Page + "Episodes";
        // The first page shown holds the current episode, so PageDown selects nothing there.
        // PageUp moves to the first page, a second PageUp selects nothing, and Episode#3 then
        // plays.
        string output = run.Run("Main", Open(Tj + "Item5"), "show " + Page + "Info/Playback", "show " + eps, "gaze " + eps + "/EpisodePageDown",
            "gaze " + eps + "/EpisodePageUp", "show " + eps, "gaze " + eps + "/EpisodePageUp", "gaze " + eps + "/TVLeft/Grid/Episode#3", "scene");

        Assert.Contains("Playback \"已观看至 12集 01:02:05\"", output);
        string last = After(output, "show " + eps);
        // On that page Episode#2, 第12集, is chosen, the earlier episode is dark, and episode 13
        // carries a VIP mark.
        Assert.Contains("Episode#1 [Texture/NewMedia/bg_dark]\n        TextMeshPro Text \"第11集\" #FFFFFF99\n      Episode#2 [Texture/NewMedia/bg_chosen]\n        TextMeshPro Text \"第12集\"\n"
            + "      Episode#3 [Texture/NewMedia/bg_normal]\n        TextMeshPro Text \"第13集\" #FFFFFF99\n        VIP", last);
        // Only four slots are filled there, so the fifth is scaled to zero.
        Assert.Contains("Episode#5 (scaled to 0)", last);
        Assert.Contains("EpisodePageUp", last);
        Assert.Contains("EpisodePageDown: nothing to select", output);
        string first = After(output, "show " + eps, 2);
        Assert.Contains("Episode#10 [Texture/NewMedia/bg_dark]\n        TextMeshPro Text \"第10集\"", first);
        Assert.DoesNotContain("VIP", first);
        Assert.Contains("EpisodePageUp: nothing to select", After(output, "gaze " + eps + "/EpisodePageUp", 2));
        Assert.Contains("scene 2DMoviePlay", After(output, "scene"));
    }

    [Fact]
    public void VarietyShowUsesItsGridAndPlaysFromThePage()
    {
        // Tile 6's show lists its episodes in VarietyLeft, with no TVLeft or paging, and Play on
        // the info panel starts the 2D player.
        string output = new AppRun().Run("Main", Open(Tj + "Item6"), "show " + Page + "Episodes", "gaze " + Page + "Info/Play", "scene");

        string shown = After(output, "show " + Page + "Episodes");
        Assert.Contains("\n  VarietyLeft\n    Episode#1 #1EBEFF\n      TextMeshPro Text \"第1期：旅行团初到云南古城众人挑. . .\"\n    Episode#2 #454545\n", shown);
        Assert.DoesNotContain("TVLeft", shown);
        Assert.DoesNotContain("EpisodePage", shown);
        Assert.Contains("scene 2DMoviePlay", After(output, "scene"));
    }

    [Fact]
    public void FavouriteTogglesAndTheFavouritesTabFollows()
    {
        AppRun run = new AppRun();
        string collect = Page + "Info/Collect";
        // Gazing Collect marks DSJ01 and writes it into the favourites tab file in the data
        // folder.
        string output = run.Run("Main", Open(Tj + "Item5"), "gaze " + collect, "show " + collect);
        Assert.Contains("TextMeshPro Text \"已收藏\"", After(output, "show " + collect));
        string tab = Path.Combine(run.DataDir, "TAB_VR_COLLECTION.json");
        Assert.Contains("\"DSJ01\"", File.ReadAllText(tab));

        // The second start reads the saved state: the button starts as collected, and a second
        // gaze removes DSJ01 from the file.
        output = run.Run("Main", Open(Tj + "Item5"), "show " + collect, "gaze " + collect, "show " + collect);
        Assert.Contains("TextMeshPro Text \"已收藏\"", After(output, "show " + collect));
        Assert.Contains("TextMeshPro Text \"收藏\"", After(output, "show " + collect, 2));
        Assert.DoesNotContain("\"DSJ01\"", File.ReadAllText(tab));
    }

    [Fact]
    public void RecommendationsPageWithinBoundsAndSwitchTags()
    {
        AppRun run = new AppRun();
        string rec = Page + "Recommend";
        // Back on page 1 and Forward on the last page select nothing. Tag#2 switches to the other
        // list, and gazing the chosen tag again selects nothing.
        string output = run.Run("Main", Open(Tj + "Item5"), "show " + rec, "gaze " + rec + "/Back", "gaze " + rec + "/Forward", "show " + rec,
            "gaze " + rec + "/Forward", "gaze " + rec + "/Back", "show " + rec + "/Label", "gaze " + rec + "/Tags/Tag#2", "show " + rec, "gaze " + rec + "/Tags/Tag#2");

        string first = After(output, "show " + rec);
        Assert.Contains("Tag#1 #1EBEFF\n      TextMeshPro Text \"同类推荐\"\n    Tag#2 #454545", first);
        // The first page holds at least two items; the second holds only one.
        Assert.Contains("Title \"奇妙旅行团\"\n    Item2\n      BigPic (picture)\n      Title \"江南水乡夜游\"", first);
        Assert.Contains("Label \"1 / 2\"", first);
        Assert.Contains("Back: nothing to select", After(output, "gaze " + rec + "/Back"));
        string second = After(output, "show " + rec, 2);
        Assert.Contains("Title \"冲浪少年\"", second);
        Assert.DoesNotContain("Item2", second);
        Assert.Contains("Label \"2 / 2\"", second);
        Assert.Contains("Forward: nothing to select", After(output, "gaze " + rec + "/Forward", 2));
        // Back from page 2 returns to 1 / 2.
        Assert.Contains("Label \"1 / 2\"", After(output, "show " + rec + "/Label"));
        string other = After(output, "show " + rec, 3);
        Assert.Contains("Tag#1 #454545", other);
        Assert.Contains("Title \"冰岛极光之夜\"", other);
        Assert.Contains("Label \"1 / 1\"", other);
        Assert.Contains("Tag#2: nothing to select", After(output, "gaze " + rec + "/Tags/Tag#2", 2));
        // Switching tags logs event+16+2 with the tag's label percent-encoded and the open movie's
        // code.
        Assert.Contains("event+16+2+%E7%8C%9C%E4%BD%A0%E5%96%9C%E6%AC%A2+1+DSJ01\n", run.JavaLog());
    }

    [Fact]
    public void PlayFromATileLoadsTheSceneOfItsTypeOnlyOnline()
    {
        AppRun run = new AppRun();
        // The offline play only shows the network alert; after net wifi, tile 3's ZB01 plays.
        string output = run.Run("Main", "net none", Open(Tj + "Item5", "PlayButton"), "show MainCanvas/AlertTips", "net wifi",
            Open(Tj + "Item3", "PlayButton"), "scene");

        Assert.Contains("Text \"网络连接已断开，请检查网络设置\"", After(output, "show MainCanvas/AlertTips"));
        Assert.Contains("scene 360MoviePlay", After(output, "scene"));
        // The offline attempt logs nothing: only onResume and the play event for ZB01 appear.
        Assert.Equal("onResume\nevent+10+VR_TJ+1+ZB01\n", run.JavaLog());
    }

    [Fact]
    public void PlayFromARelatedTileReportsBothMovies()
    {
        AppRun run = new AppRun();
        // Playing QJ05 from DSJ01's related list loads the 3D scene.
        string output = run.Run("Main", Open(Tj + "Item5"), Open(Page + "Recommend/Items/Item2", "PlayButton"), "scene");

        Assert.Contains("scene 3DMoviePlay", After(output, "scene"));
        // The related play logs event+16+1 with both codes before the play event.
        Assert.EndsWith("event+16+1+DSJ01+QJ05\nevent+10+VR_TJ+1+QJ05\n", run.JavaLog());
    }

    [Fact]
    public void TopicOpensItsPageAndBackReturnsToItsTab()
    {
        AppRun run = new AppRun();
        // Tile 2 opens a topic in Main; the topic's Item4 is an ad opened as a URL, and wait 5.2
        // passes before BackMain.
        string output = run.Run("Main", Open(Tj + "Item2"), "show MainCanvas/Main", Open("MainCanvas/Main/HorizPage/Item4"),
            "wait 5.2", "gaze MainCanvas/Main/BackMain", "show MainCanvas/Main");

        string topic = After(output, "show MainCanvas/Main");
        Assert.Contains("TabDescription \"海岛潜水专题\"", topic);
        Assert.Equal(new[] { "海底珊瑚世界", "雪山速降", "环球潜水日记", "潜水装备展" }, Titles(topic));
        Assert.Contains("\n  BackMain", topic);
        // The topic page has BackMain and no tab panel.
        Assert.DoesNotContain("TabPanel", topic);
        // An ad without inside_open is opened by the system.
        Assert.Contains("opened URL " + AppRun.Server.ContentUrl + "ad/AD02.html", output);
        string back = After(output, "show MainCanvas/Main", 2);
        Assert.Contains("\n  TabPanel", back);
        Assert.Contains("\n  TJPage", back);
        Assert.DoesNotContain("BackMain", back);
        // The log starts with an event+18 for VR_TJ that ends with the topic's name
        // percent-encoded.
        Assert.Matches("^onResume\nevent\\+18\\+VR_TJ.*\\+%E6%B5%B7%E5%B2%9B%E6%BD%9C%E6%B0%B4%E4%B8%93%E9%A2%98\n", run.JavaLog());
    }

    [Fact]
    public void AdDimsMainCountsDownAndOpensInside()
    {
        AppRun run = new AppRun();
        // Tile 4 is an ad: Main dims to alpha 0.4 and a five-second countdown starts; after 4 s it
        // reads 1s, and 1.2 s later the prompt is gone.
        string output = run.Run("Main", Open(Tj + "Item4"), "show MainCanvas", "wait 4", "show MainCanvas/QuitAppConfirm", "wait 1.2", "show MainCanvas");

        string first = After(output, "show MainCanvas");
        Assert.Contains("\n  Main alpha 0.4\n", first);
        Assert.Contains("Tip \"马上进入活动, 请摘下头盔 (5s)\"", first);
        Assert.Contains("Tip \"马上进入活动, 请摘下头盔 (1s)\"", After(output, "show MainCanvas/QuitAppConfirm"));
        string end = After(output, "show MainCanvas", 2);
        Assert.Contains("\n  Main\n", end);
        Assert.DoesNotContain("QuitAppConfirm", end);
        // This ad is handed to the Java side through openAD, unlike AD02 in the topic test, which
        // is opened as a system URL.
        Assert.Equal("onResume\nopenAD " + AppRun.Server.ContentUrl + "ad/AD01.html\n", run.JavaLog());
    }
}
