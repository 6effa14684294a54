/*
 * Each test starts scenes on an AppRun, sends commands such as turn, pose, click, look and call,
 * and checks the printed tree, the poses and the Java log. Output is split on "\n> ", so steps[i]
 * is the output of the i-th command after the scene start. Runs repeated on the same AppRun share
 * its data directory, which is how choices and once-only guides carry over from one start to the
 * next. One test writes qrcode.json from a background task while a run is in progress.
 */
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

// Locking and re-centring the view, screen modes, the 360 extras, help overlays, the QR hand-over and
// the guide, through the host (LockAngle, PositionResetter, VRModeSwitch, ControllerMove, ...).
public class ViewTests
{
    const string Lock = "gaze UICanvas/Controller/Container/Lock";

    // A scanned movie as the Java side hands it over.
    static void Scan(AppRun run, string code, string type)
    {
        // Puts the movie in qrcode.json in the run's data directory, with its stream as a _1300
        // file on the stub server; the app deletes the file once it has loaded it.
        File.WriteAllText(Path.Combine(run.DataDir, "qrcode.json"), "{\"code\":\"" + code + "\",\"name\":\"扫码影片\",\"type\":\"" + type
            + "\",\"playUrl\":\"" + AppRun.Server.ContentUrl + "video/" + code + "_1300.mp4\"}");
    }

    [Fact]
    public void LockNearSwitchFarUnlockAndNextStartKeepsFar()
    {
        AppRun run = new AppRun();
        string output = run.Run("2DMoviePlay QJ06", "turn 30", Lock, "show", "pose VRCameraMain 1", "turn 50",
            "gaze UICanvas/UnLockPanel/Container/LockMenu", "show UICanvas", "pose VRCameraMain 1",
            "gaze UICanvas/UnLockPanel/Container/UnLock", "show", "pose VRCameraMain 1");
        string[] steps = output.Split("\n> ");
        // Near lock shows the locked camera and background, offers far as the switch, and hides
        // the controller, the title and the resetter; the camera sits at z 0.5 and a later turn is
        // not tracked.
        Assert.Contains("Message \"已开启近景锁定模式\"", steps[3]);
        Assert.Contains("LockedCamera", steps[3]);
        Assert.Contains("\nLockedBackground", steps[3]);
        Assert.Contains("Label \"远景\"", steps[3]);
        Assert.DoesNotContain("Controller", steps[3]);
        Assert.DoesNotContain("Title", steps[3]);
        Assert.DoesNotContain("Resetter", steps[3]);
        Assert.Contains("at (0.0, 0.0, 0.5)", steps[4]);
        Assert.Contains("head not tracked", steps[5]);
        // Switching to far moves the camera to z -1.5; unlocking brings back the lock button and
        // the resetter and returns the camera to the origin.
        Assert.Contains("Message \"已开启远景锁定模式\"", steps[7]);
        Assert.Contains("Label \"近景\"", steps[7]);
        Assert.Contains("at (0.0, 0.0, -1.5)", steps[8]);
        Assert.Contains("Message \"已解除锁定模式\"", steps[10]);
        Assert.Contains("Lock [", steps[10]);
        Assert.Contains("\nResetter", steps[10]);
        Assert.DoesNotContain("UnLockPanel", steps[10]);
        Assert.DoesNotContain("LockedCamera", steps[10]);
        Assert.Contains("at (0.0, 0.0, 0.0)", steps[11]);
        // The log must hold event+2+1 directly followed by stopAcceler, and an event+3+1 line
        // ending in a number after them.
        Assert.Matches("event\\+2\\+1\nstopAcceler\n(.*\n)*event\\+3\\+1\\+\\d+\n", run.JavaLog());
        Assert.DoesNotContain("error", output);

        // The next start locks far; absUnlockScreen unlocks from anywhere (here, the hidden lock button);
        // with the network notice up the lock and the favourite do not react.
        output = run.Run("2DMoviePlay QJ06", Lock, "show UICanvas", "call UICanvas/Controller/Container/Lock absUnlockScreen", "net none",
            "wait 2.5", Lock, "gaze UICanvas/Controller/Container/Collect");
        // The second start on the same data opens in far lock, and unlocking logs the +0 forms of
        // both events.
        Assert.Contains("Message \"已开启远景锁定模式\"", output);
        Assert.Contains("Label \"近景\"", output);
        Assert.Contains("event+2+0", run.JavaLog());
        Assert.Matches("event\\+3\\+0\\+\\d+\n", run.JavaLog());
        Assert.Contains("Lock: nothing to select", output);
        Assert.Contains("Collect: nothing to select", output);
    }

    [Fact]
    public void ResetterMakesTheHeadDirectionTheFront()
    {
        AppRun run = new AppRun();
        // Turning 40 and then gazing the resetter turns the rig to 320, which cancels the head's
        // 40, so the head camera stays at zero rotation; the resetter shows a tip while it is
        // looked at.
        string output = run.Run("2DMoviePlay QJ06", "turn 40", "look Resetter", "show Resetter", "away Resetter",
            "gaze Resetter", "pose VRCameraMain 1", "pose VRCameraMain 1/GVR/MainCamera");
        Assert.Contains("Resetter\n  Tip\n", output);
        Assert.Contains("VRCameraMain 1 at (0.0, 0.0, 0.0) turned (0.0, 320.0, 0.0)", output);
        Assert.Contains("MainCamera at (0.0, 0.0, 0.0) turned (0.0, 0.0, 0.0)", output);
        Assert.Contains("event+14", run.JavaLog());
    }

    [Fact]
    public void FavouriteTogglesInPlayerAndIsHiddenForLocalMovies()
    {
        string toggle = "gaze UICanvas/Controller/Container/Collect";
        AppRun run = new AppRun();
        string output = run.Run("2DMoviePlay QJ06", toggle, "show UICanvas/Controller", toggle, "show UICanvas/Controller");
        // The search starts at the first gaze, so the collected sprite must come before the
        // uncollected one.
        Assert.Matches("play_collected_normal(.|\n)*play_collect_normal", output.Substring(output.IndexOf("> gaze")));

        run.LocalVideos("home.mp4");
        // A local file keeps Pause but has no Collect button.
        output = run.Run("2DMoviePlay home.mp4", "show UICanvas/Controller");
        Assert.Contains("Pause", output);
        Assert.DoesNotContain("Collect", output);
    }

    [Fact]
    public async Task TouchModeAndBackAndTheNextSceneKeepsIt()
    {
        AppRun run = new AppRun();
        // After the switch to touch mode, a movie is scanned: its scene opens in touch mode.
        Task scan = Task.Run(() =>
        {
            // Polls the Java log every 50 ms for up to 600 rounds, about 30 s, until touch mode is
            // reported, then waits 300 ms more before the scan is written.
            for (int i = 0; i < 600 && !run.JavaLog().Contains("event+19+1"); i++) Thread.Sleep(50);
            Thread.Sleep(300);
            Scan(run, "QR01", "2D");
        });
        // Clicking at (1850, 1000) enters touch mode; the scanned movie loads during the 2.5 s
        // wait, and the VR button later switches back.
        string output = run.Run("2DMoviePlay QJ06", "click 1850 1000", "show", "pose VideoManager", "wait 2.5", "show",
            "pose VideoManager", "call TouchCanvas/VRModeBtn OnVRModeClick", "show", "pose VideoManager", "show PositionRefresh",
            "click 50 50");
        // Awaited so the scan has finished, and any exception from it fails the test, before the
        // checks run.
        await scan;
        string[] steps = output.Split("\n> ");
        foreach (int i in new[] { 2, 5 })
        {
            // In touch mode there is a single screen, touch input and the VR button, with no
            // reticle or UICanvas, and the video is scaled to 1.3; the scanned scene in steps[5]
            // looks the same.
            Assert.Contains("GvrViewerMain single screen", steps[i]);
            Assert.Contains("EventSystem touch input", steps[i]);
            Assert.Contains("TouchCanvas\n  VRModeBtn", steps[i]);
            Assert.DoesNotContain("CrossHair", steps[i]);
            Assert.DoesNotContain("UICanvas", steps[i]);
            Assert.Contains("scale (1.3, 1.3, 1.3)", steps[i + 1]);
        }
        Assert.Contains("QJ06_1300.mp4", steps[2]);
        Assert.Contains("QR01_1300.mp4", steps[5]);
        // Back in VR mode the viewer reports VR mode, gaze input and the reticle return, the video
        // scale goes back to 1.0 and PositionRefresh is hidden.
        Assert.Contains("GvrViewerMain VR mode", steps[8]);
        Assert.Contains("EventSystem gaze input", steps[8]);
        Assert.Contains("CrossHair", steps[8]);
        Assert.Contains("\nUICanvas", steps[8]);
        Assert.Contains("\nResetter", steps[8]);
        Assert.DoesNotContain("TouchCanvas", steps[8]);
        Assert.Contains("scale (1.0, 1.0, 1.0)", steps[9]);
        Assert.Contains("PositionRefresh (hidden)", steps[10]);
        Assert.DoesNotContain("app quit", output);
        // The log must hold the screen-switch reports and event+19 lines in exactly this order.
        Assert.Contains("reportScreenSwitch double 2DMoviePlay\nevent+19+1\nreportScreenSwitch single 2DMoviePlay\nevent+19+0\n", run.JavaLog());
    }

    [Fact]
    public void Panel360FollowsTheHeadWhileMoreIsClosedAndTheNoticeFollowsTheReticle()
    {
        string more = "gaze UICanvas/Controller/Container_new/MoreBtn";
        string output = new AppRun().Run("360MoviePlay QJ04", "show Resetter", more, "show UICanvas/Controller", "turn 90",
            "pose UICanvas/Controller", more, "show UICanvas/Controller", "turn 180", "pose UICanvas/Controller",
            "net none", "wait 2.5", "pose UICanvas/InfoPanel/BrokenNetwork", "pose UICanvas/InfoPanel/BrokenNetwork/Tip",
            "look UICanvas/InfoPanel/BrokenNetwork/Tip", "turn 0", "pose UICanvas/InfoPanel/BrokenNetwork",
            "away UICanvas/InfoPanel/BrokenNetwork/Tip", "turn 270", "pose UICanvas/InfoPanel/BrokenNetwork");
        string[] steps = output.Split("\n> ");
        Assert.Contains("Resetter (hidden)", steps[1]);
        Assert.Contains("MoreBtn [Texture/NewPlay/more/more_normal]", steps[3]);
        Assert.DoesNotContain("more\n", steps[3]);
        // While More is closed the panel follows the head: at yaw 90 it sits 3 units along +x,
        // turned 90. Once More is open it stays there after a turn to 180.
        Assert.Contains("at (3.0, 0.0, 0.0) turned (0.0, 90.0, 0.0)", steps[5]);
        // Open, it stays where it is.
        Assert.Contains("MoreBtn [Texture/NewPlay/more/close_normal]", steps[7]);
        Assert.Contains("    more\n", steps[7]);
        Assert.Contains("at (3.0, 0.0, 0.0) turned (0.0, 90.0, 0.0)", steps[9]);
        // The network notice faces the head 3 units away with a pitch of 340. It stays put while
        // its tip is looked at, and after the gaze leaves it follows a turn to 270, landing at
        // (-3, 0, 0).
        Assert.Contains("at (0.0, 0.0, -3.0) turned (340.0, 180.0, 0.0)", steps[12]);
        Assert.Contains("at (0.0, -100.0, -103.0) turned (295.0, 180.0, 0.0)", steps[13]);
        Assert.Contains("at (0.0, 0.0, -3.0) turned (340.0, 180.0, 0.0)", steps[16]);
        Assert.Contains("at (-3.0, 0.0, 0.0) turned (340.0, 270.0, 0.0)", steps[19]);
    }

    [Fact]
    public void PlayHelpStepsHoldThePanelTwelveSeconds()
    {
        string output = new AppRun().Run("2DMoviePlay QJ06", "show UICanvas", "wait 3.5", "show UICanvas/FirstPlayHelp",
            "wait 3.5", "show UICanvas", "wait 3.5", "show UICanvas");
        string[] steps = output.Split("\n> ");
        // The help steps change every 3.5 s: play, then volume, then lock with the controls
        // visible. By the fourth show the help, the controls and the title are all hidden.
        Assert.Contains("FirstPlayHelp\n    PlayHelp", steps[1]);
        Assert.Contains("FirstPlayHelp\n  VolumeHelp", steps[3]);
        Assert.Contains("FirstPlayHelp\n    LockHelp", steps[5]);
        Assert.Contains("Container", steps[5]);
        Assert.DoesNotContain("LockHelp", steps[7]);
        Assert.DoesNotContain("Container", steps[7]);
        Assert.DoesNotContain("Title", steps[7]);
    }

    [Fact]
    public void MainGuideShowsOnceAndSelfQuestButtonsStayInactive()
    {
        AppRun run = new AppRun();
        string output = run.Run("Main", "show MainCanvas/MainGuide", "show SwitchForMain", "click 1850 1000", "click 50 50",
            "wait 1.5", "show MainCanvas/MainGuide");
        // The main guide shows as a dim overlay with text and an image, the switch is hidden, and
        // clicks do not quit the app. After 1.5 s the guide hides, and a second start does not
        // show it.
        Assert.Contains("MainGuide #00000099\n  Text\n  Image\n", output);
        Assert.Contains("SwitchForMain (hidden)", output);
        Assert.Contains("MainGuide (hidden)", output);
        Assert.DoesNotContain("app quit", output);
        Assert.Contains("MainGuide (hidden)", run.Run("Main", "show MainCanvas/MainGuide"));
    }

    [Fact]
    public void TouchGuidesChosenByGyroShowOnce()
    {
        string[] touch = { "click 1850 1000", "show TouchCanvas" };
        AppRun gyro = new AppRun();
        string output = gyro.Run("2DMoviePlay QJ06", "click 1850 1000", "show TouchCanvas", "wait 3.6", "show TouchCanvas",
            "call TouchCanvas/VRModeBtn OnVRModeClick", "click 1850 1000", "show TouchCanvas");
        string[] steps = output.Split("\n> ");
        // With a gyroscope the touch main guide is transparent with an image, is gone after 3.6 s
        // and does not return on a second entry to touch mode; the 360 scene then shows the switch
        // guide but not the move guide.
        Assert.Contains("TouchMainGuide #00000000\n    Image", steps[2]);
        Assert.DoesNotContain("Guide", steps[4]);
        Assert.DoesNotContain("Guide", steps[7]);
        output = gyro.Run("360MoviePlay QJ04", touch);
        Assert.Contains("TouchSwitchGuide", output);
        Assert.DoesNotContain("TouchMoveGuide", output);

        AppRun noGyro = new AppRun();
        // Setting VR_GYRO to 0 gives the dimmed guide with a tip instead of the image.
        noGyro.Env["VR_GYRO"] = "0";
        Assert.Contains("TouchMainGuide #00000099\n    Tip\n", noGyro.Run("2DMoviePlay QJ06", touch));
        // The move guide shares the main guide's marker.
        Assert.DoesNotContain("Guide", noGyro.Run("360MoviePlay QJ04", touch));
    }

    [Fact]
    public void ScannedMovieLoadsItsSceneOnceAndHelpShowsOncePerRun()
    {
        AppRun run = new AppRun();
        Scan(run, "QJ04", "360");
        string output = run.Run("Main", "show VideoManager", "wait 1.5", "show VideoManager");
        Assert.Contains("scene 360MoviePlay", output);
        // A scan picked up from Main opens the 360 scene, and a position of 2 to 9.9 s after the
        // wait shows playback was not restarted; the file is then removed.
        Assert.Contains("QJ04_1300.mp4", output);
        // Not loaded again: the player goes on.
        Assert.Matches("player PLAYING \\S+ [2-9]\\.\\ds/", output.Split("\n> ")[3]);
        Assert.False(File.Exists(Path.Combine(run.DataDir, "qrcode.json")));

        // Scanned while playing: the same scene again with the scanned movie, without the help shown at
        // the start of the run.
        Scan(run, "QR01", "2D");
        output = run.Run("2DMoviePlay QJ06", "show");
        Assert.Contains("QR01_1300.mp4", output);
        Assert.Contains("FirstPlayHelp\n", output);
        Assert.DoesNotContain(" PlayHelp", output);
    }

    [Fact]
    public void GuidePlayStopEnterAndSkip()
    {
        AppRun run = new AppRun();
        string output = run.Run("Guide", "click 960 40", "gaze GuideCanvas/Play", "show", "gaze GuideCanvas/Stop", "show",
            "gaze GuideCanvas/Enter");
        string[] steps = output.Split("\n> ");
        // A click at the top does nothing before playback; Play shows Stop and its tip, Stop shows
        // Enter, and Enter loads Main.
        Assert.DoesNotContain("scene Main", steps[1]);
        Assert.Contains("player PLAYING guide.mp4", steps[3]);
        Assert.Contains("GuideCanvas\n  Stop #FFFFFF99\n    Icon\n  StopTip\n", steps[3]);
        Assert.Contains("player STOPPED", steps[5]);
        Assert.Contains("GuideCanvas\n  Background2\n  Enter #FFFFFF99\n    Back #000000CC\n  EnterTip\n", steps[5]);
        Assert.Contains("scene Main", steps[6]);
        // The Java log must begin with these three events in this order.
        Assert.StartsWith("event+9+4\nevent+9+6\nevent+9+8\n", run.JavaLog());
        Assert.DoesNotContain("error", output);

        run = new AppRun();
        // While the guide plays, the same top click skips straight to Main.
        output = run.Run("Guide", "gaze GuideCanvas/Play", "wait 1", "click 960 40");
        Assert.Contains("scene Main", output);
        Assert.StartsWith("event+9+4\nevent+9+5\n", run.JavaLog());
    }
}
