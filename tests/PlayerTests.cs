/*
 * Runs a player scene for one movie code through AppRun and feeds it commands such as show, gaze,
 * look and away, hit, wait, net and call. The tests check the printed UI tree, the player's state
 * line with its URL and position in seconds, files in the run's data directory, and the Java log.
 * The indices below read s[i] as the output of the i-th command, with s[0] as the scene start.
 * PLAY_RECORD.TXT and PLAY_RATE.TXT are written before a run to set the resume point and the rate.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using static AppRun;

// The player scenes: playback and its controls, started with a movie's code.
public class PlayerTests
{
    /// <summary>
    /// The flat player scenes keep their controls under Container; the 360 scene keeps them under
    /// Container_new/detailMenus.
    /// </summary>
    const string C = "UICanvas/Controller/Container/", C360 = "UICanvas/Controller/Container_new/detailMenus/";
    /// <summary>
    /// Calls Show on the controller before its controls are gazed.
    /// </summary>
    const string Show = "call UICanvas/Controller Show";

    /// <summary>
    /// Reads the playback position from a player line: for "...12_2500.mp4 61.3s" the group is
    /// 61.3, parsed with the invariant culture so the dot is the decimal point whatever the
    /// machine's locale.
    /// </summary>
    static double Seconds(string step)
    {
        return double.Parse(Regex.Match(step, "mp4 ([\\d.]+)s").Groups[1].Value, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Counts the volume_blue sprites in one step's output, which the volume test reads as the
    /// volume level.
    /// </summary>
    static int Lit(string step)
    {
        return Regex.Matches(step, "volume_blue").Count;
    }

    [Fact]
    public void StartResumesEpisodeAtSavedQualityThenHidesNotice()
    {
        AppRun run = new AppRun();
        // Saved state: DSJ01 at 65000 ms with episode index 11, and a preferred rate of 2500.
        File.WriteAllText(Path.Combine(run.DataDir, "PLAY_RECORD.TXT"), "[{\"code\":\"DSJ01\",\"position\":\"65000\",\"episode\":11}]");
        File.WriteAllText(Path.Combine(run.DataDir, "PLAY_RATE.TXT"), "2500");
        string[] s = Steps(run.Run("2DMoviePlay DSJ01", "show UICanvas", "show VideoManager", "wait 0.5", "show UICanvas"));

        // Index 11 is titled as episode 12, and the resume notice is shown along with the
        // controls.
        Assert.Contains("Title \"山河故梦 第12集\"", s[1]);
        Assert.Contains("Message \"已观看至: 00:01:00，正在为您跳转\"", s[1]);
        Assert.Contains("Container", s[1]);
        // The stream is episode 12 at the saved rate of 2500, at 60.0 to 62.9 s after the
        // half-second wait; by the last show the notice is gone and the title remains.
        Assert.Matches("player PLAYING http://\\S+/video/DSJ01/12_2500.mp4 6[0-2]\\.\\ds", s[2]);
        Assert.DoesNotContain("Message", s[4]);
        Assert.Contains("Title", s[4]);
    }

    [Fact]
    public void BrokenNetworkBufferingAndMobileDataWaitForTheUser()
    {
        string[] s = Steps(new AppRun().Run("2DMoviePlay QJ06", "net none", "wait 2.4", "show UICanvas/InfoPanel",
            "gaze " + C + "Pause", "net wifi", "wait 0.6", "show UICanvas/InfoPanel", "wait 1.2", "net carrier", "wait 1.2",
            "show UICanvas/InfoPanel", "show VideoManager", "gaze UICanvas/InfoPanel/BrokenNetwork/Continue", "wait 1.2",
            "show UICanvas/InfoPanel", "show VideoManager"));

        // With the network gone the notice appears and Pause has nothing to select; back on wifi
        // it gives way to the buffering text.
        Assert.Contains("BrokenNetwork", s[3]);
        Assert.Contains("nothing to select", s[4]);
        Assert.Contains("Text \"正在缓冲，请稍等...(0B/S)\"", s[7]);
        Assert.DoesNotContain("BrokenNetwork", s[7]);
        // On carrier data the notice returns with the player paused, and gazing Continue clears it
        // and resumes playback.
        Assert.Contains("BrokenNetwork", s[11]);
        Assert.Contains("player PAUSED", s[12]);
        Assert.Contains("selected after", s[13]);
        Assert.DoesNotContain("BrokenNetwork", s[15]);
        Assert.Contains("player PLAYING", s[16]);
    }

    [Fact]
    public void PauseTogglesPlayerAndSprite()
    {
        string[] s = Steps(new AppRun().Run("2DMoviePlay QJ06", "gaze " + C + "Pause", "show " + C + "Pause", "show VideoManager",
            "gaze " + C + "Pause", "show " + C + "Pause", "show VideoManager"));

        // Each gaze on Pause flips both the sprite and the player state.
        Assert.Contains("[Texture/NewPlay/play/play_normal]", s[2]);
        Assert.Contains("player PAUSED", s[3]);
        Assert.Contains("[Texture/NewPlay/play/stop_normal]", s[5]);
        Assert.Contains("player PLAYING", s[6]);
    }

    [Fact]
    public void MenuOpensExactlyOnePanel()
    {
        string[] s = Steps(new AppRun().Run("2DMoviePlay QJ06", Show, "gaze " + C + "Menu/Tab#2", "show " + C, "gaze " + C + "Menu/Tab#1", "show " + C));

        // Tab#2 opens the quality panel alone, and this movie lists no Tab#3; Tab#1 then swaps it
        // for the volume panel.
        Assert.DoesNotContain("Tab#3", s[3]);
        Assert.Contains("QxdPanel", s[3]);
        Assert.DoesNotContain("VolumePanel", s[3]);
        Assert.Contains("VolumePanel", s[5]);
        Assert.DoesNotContain("QxdPanel", s[5]);
    }

    [Fact]
    public void VolumeStepsWithinBoundsFollowsTheBarAndMutes()
    {
        string v = C + "VolumePanel/";
        string[] s = Steps(new AppRun().Run("2DMoviePlay QJ06", Show, "wait 0.6", "show " + v + "VolumeItemPanel",
            "look " + v + "Up", "wait 0.8", "away " + v + "Up", "show " + v + "VolumeItemPanel",
            "look " + v + "Up", "wait 5", "away " + v + "Up", "gaze " + v + "Up", "show " + v + "VolumeItemPanel",
            "hit " + v + "VolumeContainer 100", "look " + v + "VolumeContainer", "wait 1.5", "away " + v + "VolumeContainer", "show " + v,
            "gaze " + v + "Silence", "show " + v, "gaze " + v + "Silence", "show " + v));

        // The level starts at 5 lit, and 0.8 s of gaze on Up adds one. Five more seconds stop at
        // the maximum of 10, where Up has nothing to select.
        Assert.Equal(5, Lit(s[3]));
        Assert.Equal(6, Lit(s[7]));
        Assert.Contains("nothing to select", s[11]);
        Assert.Equal(10, Lit(s[12]));
        // After the hit at 100 on the bar and 1.5 s of gaze, the level is 8; muting shows 0 lit
        // with the plain volume sprite, and unmuting restores 8.
        Assert.Equal(8, Lit(s[17]));
        Assert.Equal(0, Lit(s[19]));
        Assert.Contains("Silence [Texture/NewPlay/volume/volume_normal]", s[19]);
        Assert.Equal(8, Lit(s[21]));
    }

    [Fact]
    public void QualityReloadsAtItsRateKeepingPositionAndOneQualityDoesNotReact()
    {
        AppRun run = new AppRun();
        string[] s = Steps(run.Run("360MoviePlay QJ03", Show, "gaze " + C360 + "Menu/Tab#2", "show " + C360 + "QxdPanel",
            "gaze " + C360 + "QxdPanel/Item#1", "show VideoManager", "gaze " + C360 + "QxdPanel/Item#3", "show VideoManager", "show " + C360 + "QxdPanel"));

        // The first quality is marked chosen and the others are dimmed (#FFFFFF99); gazing the
        // chosen one does nothing.
        Assert.Matches("Item#1 \\[Texture/NewMedia/bg_chosen\\]\\s+TextMeshPro Text \"标清\"", s[3]);
        Assert.Contains("TextMeshPro Text \"超清\" #FFFFFF99", s[3]);
        Assert.Contains("nothing to select", s[4]);
        // Choosing Item#3 reloads at rate 4000 from a later position than before, saves 4000 to
        // PLAY_RATE.TXT and logs an event containing 4000.
        double before = Seconds(s[5]);
        Assert.Matches("QJ03_4000.mp4 ([\\d.]+)s", s[7]);
        Assert.True(Seconds(s[7]) > before);
        Assert.Matches("Item#3 \\[Texture/NewMedia/bg_chosen\\]", s[8]);
        Assert.Equal("4000", File.ReadAllText(Path.Combine(run.DataDir, "PLAY_RATE.TXT")));
        Assert.Contains("event+8+180+1300+4000", run.JavaLog());

        // A movie with one quality lists a single item, and gazing it does nothing.
        s = Steps(new AppRun().Run("3DMoviePlay QJ14", Show, "gaze " + C + "Menu/Tab#2", "show " + C + "QxdPanel", "gaze " + C + "QxdPanel/Item#1"));
        Assert.Contains("\"标清\"", s[3]);
        Assert.DoesNotContain("Item#2", s[3]);
        Assert.Contains("nothing to select", s[4]);
    }

    [Fact]
    public void EpisodesPageAroundTheCurrentOneAndPlayTheChosen()
    {
        AppRun run = new AppRun();
        File.WriteAllText(Path.Combine(run.DataDir, "PLAY_RECORD.TXT"), "[{\"code\":\"DSJ01\",\"position\":\"65000\",\"episode\":11}]");
        string e = C + "EpisodePanel/";
        string[] s = Steps(run.Run("2DMoviePlay DSJ01", Show, "gaze " + C + "Menu/Tab#3", "show " + e + "TVPanel", "gaze " + e + "Next",
            "gaze " + e + "TVPanel/Item#2", "gaze " + e + "Pre", "gaze " + e + "Pre", "gaze " + e + "TVPanel/Item#3",
            "show VideoManager", "show UICanvas/Title", "show " + e + "TVPanel"));

        // The episode tab opens on the page that holds the current episode, with episode 12 at
        // Item#2 and no more than four items.
        Assert.Contains("Item#1 [Texture/NewPlay/episode/drama_unchosen]", s[3]);
        Assert.Matches("Item#2 \\[Texture/NewPlay/episode/drama_chosen\\]\\s+TextMeshPro Text \"第12集\"\r?\n", s[3]);
        Assert.DoesNotContain("Item#5", s[3]);
        // Next and the current item have nothing to select there; the first Pre moves to the
        // earlier page, and the second has nothing to select.
        Assert.Contains("nothing to select", s[4]);
        Assert.Contains("nothing to select", s[5]);
        Assert.Contains("selected after", s[6]);
        Assert.Contains("nothing to select", s[7]);
        // Item#3 of that page plays episode 3 from 0 s at 1300 and retitles the player; it is then
        // marked chosen on a page that reaches Item#10.
        Assert.Matches("player PLAYING http://\\S+/video/DSJ01/3_1300.mp4 0\\.", s[9]);
        Assert.Contains("Title \"山河故梦 第3集\"", s[10]);
        Assert.Matches("Item#3 \\[Texture/NewPlay/episode/drama_chosen\\]\\s+TextMeshPro Text \"第3集\"\r?\n", s[11]);
        Assert.Contains("Item#10", s[11]);
    }

    [Fact]
    public void LocalMovieChangesTypeAndIsNotRecordedOnExit()
    {
        AppRun run = new AppRun();
        string videos = run.LocalVideos("trip.mp4");
        string[] s = Steps(run.Run("2DMoviePlay trip.mp4", Show, "show " + C + "Menu", "gaze " + C + "Menu/Tab#2", "show " + C + "VideoTypePanel",
            "gaze " + C + "VideoTypePanel/Item#1", "gaze " + C + "VideoTypePanel/Item#5", "show VideoManager", "gaze " + C360 + "Exit"));

        // For a local file the second tab is the video-type menu; 2D is chosen and six types are
        // listed.
        Assert.Contains("\"视频类型\"", s[2]);
        Assert.Matches("Item#1 \\[Texture/NewPlay/qxd/bg_chosen\\]\\s+TextMeshPro Text \"2D\"", s[4]);
        Assert.Contains("Item#6\n    TextMeshPro Text \"3603D\"", s[4].Replace("\r", ""));
        Assert.Contains("nothing to select", s[5]);
        // Picking Item#5 loads the 360 scene with the same local file. The new type is logged and
        // stored in the local tab file, and after exit the play record holds position -1.
        Assert.Contains("scene 360MoviePlay", s[6]);
        Assert.Contains("player PLAYING file://" + videos + "/trip.mp4", s[7]);
        Assert.Contains("scene Main", s[8]);
        Assert.Contains("event+13+1+2D+360", run.JavaLog());
        Assert.Contains("\"type\":\"360\"", File.ReadAllText(Path.Combine(run.DataDir, "TAB_VR_BDBF.json")));
        Assert.Contains("{\"code\":\"trip.mp4\",\"position\":\"-1\"", File.ReadAllText(Path.Combine(run.DataDir, "PLAY_RECORD.TXT")));
    }

    [Fact]
    public void SeekGoesWhereTheGazeIsUnlessTheNetworkIsDown()
    {
        string p = C + "ProSliderContainer";
        string[] s = Steps(new AppRun().Run("2DMoviePlay QJ06", Show, "hit " + p + " 100", "look " + p, "show " + p, "wait 1.8", "away " + p,
            "show VideoManager", "net none", "wait 2.4", "gaze " + p));

        // Gazing the bar at 100 previews 00:07:30, and playback then lands between 450 and 459.9
        // s, which is 7:30 in seconds; with the network down the bar has nothing to select.
        Assert.Contains("SeekTime \"00:07:30\"", s[4]);
        Assert.Matches("player PLAYING \\S+ 45\\d\\.\\ds", s[7]);
        Assert.Contains("nothing to select", s[10]);
    }

    [Fact]
    public void ExitReturnsToTheTabOrTheDetailPageItWasPlayedFrom()
    {
        string h = "MainCanvas/Main/HorizPage/", exit = "gaze " + C360 + "Exit";
        string[] s = Steps(new AppRun().Run("Main", "gaze MainCanvas/Main/TabPanel/Tab(Clone)#2", "look " + h + "Item3", "gaze " + h + "Item3/PlayButton",
            exit, "show MainCanvas/Main", "look " + h + "Item2", "gaze " + h + "Item2/DetailButton", "gaze MainCanvas/MediaPage/Info/Play", exit,
            "show MainCanvas", "gaze MainCanvas/MediaPage/Close", "gaze MainCanvas/Main/LocalMenu/History", "show " + h + "Item1"));

        // When played from a tile of tab 2, exit goes back to that tab, highlighted and showing
        // the movie's title.
        Assert.Contains("scene 360MoviePlay", s[3]);
        Assert.Contains("Tab(Clone)#2 #1EBEFF", s[5]);
        Assert.Contains("Title \"翼装飞越天门山\"", s[5]);
        // When played from the detail page, exit reopens that page with Main hidden, and the
        // history then lists the movie first.
        Assert.Contains("scene 360MoviePlay", s[8]);
        Assert.Contains("scene Main", s[9]);
        Assert.Contains("MediaPage\n    Info\n      BigPic (picture)\n      Title \"云端漫步张家界\"", s[10].Replace("\r", ""));
        Assert.DoesNotContain("\n  Main", s[10]);
        Assert.Contains("Title \"云端漫步张家界\"", s[13]);
    }

    [Fact]
    public void VipMovieAndEpisodeGetNoStreamRefuseControlsAndCountDownToThePurchase()
    {
        AppRun run = new AppRun();
        string q = "UICanvas/QuitPlayConfirm";
        string[] s = Steps(run.Run("360MoviePlay QJ01", Show, "gaze " + C360 + "Pause", "gaze " + C360 + "Menu/Tab#2",
            "hit " + C360 + "ProSliderContainer 100", "gaze " + C360 + "ProSliderContainer",
            "call " + q + " beginQuitApp", "show " + q, "gaze " + q, "wait 4", "show " + q,
            "call " + q + " beginQuitApp", "wait 5.2", "show " + q, "show VideoManager", "show UICanvas/Title"));

        // For a VIP movie, Pause, the quality tab and the progress bar have nothing to select.
        Assert.Contains("nothing to select", s[2]);
        Assert.Contains("nothing to select", s[3]);
        Assert.Contains("nothing to select", s[5]);
        // The quit confirm counts down from 5 s. It is hidden after a gaze plus 4 s, and again
        // once a second countdown has run out, while openVIP appears exactly once in the Java log.
        Assert.Contains("Tip \"正在退出VR界面, 请摘下头盔 (5s)\"", s[7]);
        Assert.Contains("(hidden)", s[10]);
        Assert.Contains("(hidden)", s[13]);
        Assert.Equal(new[] { "openVIP" }, Regex.Matches(run.JavaLog(), "openVIP").Select(m => m.Value).ToArray());
        // The player stays NOT_READY at 0.0 s while the title is shown.
        Assert.Contains("player NOT_READY  0.0s", s[14]);
        Assert.Contains("Title \"冰岛极光之夜\"", s[15]);

        // Episode 12 of the drama is free, episode 13 (the slot after it) is VIP.
        run = new AppRun();
        File.WriteAllText(Path.Combine(run.DataDir, "PLAY_RECORD.TXT"), "[{\"code\":\"DSJ01\",\"position\":\"0\",\"episode\":11}]");
        string e = C + "EpisodePanel/";
        s = Steps(run.Run("2DMoviePlay DSJ01", "show VideoManager", Show, "gaze " + C + "Menu/Tab#3", "gaze " + e + "TVPanel/Item#3",
            "wait 1", "show VideoManager", "show UICanvas/Title"));
        // Resumed at free episode 12, the drama plays; Item#3 on that page is the VIP episode 13,
        // and choosing it leaves the player NOT_READY.
        Assert.Contains("player PLAYING http://", s[1]);
        Assert.Contains("player NOT_READY  0.0s", s[6]);
        Assert.Contains("Title \"山河故梦 第13集\"", s[7]);
    }
}
