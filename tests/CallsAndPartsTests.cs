/*
 * Calls some scripts directly in this process and runs the others through the host. In-process
 * tests get a fresh persistentDataPath from UseTempData and advance time with Engine.Frame. Host
 * tests read the printed output, the stderr Log and java.log. Statics the in-process tests change
 * are restored in finally blocks: the current tab, the play report URL and the scene builder. The
 * objects those tests create are destroyed there too.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static AppRun;

// Calls other scripts make (event records, UriUtil, SecondFormat, GlobalSceneInfo, MovieStat,
// MessageUtil, AlertTipsScript) in this process, and the scene parts of Main through the host.
public class CallsAndPartsTests
{
    [Fact]
    public void EventRecordsReachJavaLogAsBuilt()
    {
        // The reporters write java.log under this fresh folder, which is read back below.
        string dir = UseTempData();
        GlobalMediaInfo g = GlobalMediaInfo.getInstance();
        string tab = g.CurrentTabId;
        g.CurrentTabId = "EV_TAB";
        // The tab-scoped records take the current tab and its displayIndex: reportImmPlay("EV1")
        // gives event+10+EV_TAB+2+EV1.
        g.GetTabInfo("EV_TAB").displayIndex = 2;
        try
        {
            EventReporter.reportOnEvent(EventReporter.GuideEvent.ENTER);
            EventReporter.reportOnResetEvent();
            EventReporter.reportImmPlay("EV1");
            EventReporter.reportOnAssistEventWithParam(EventReporter.AssistEvent.CHANGEVIDEOTYPE, "2D+3D");
            TabEventReporter.changeTab("A", "B");
            BitRateChangeEventReporter.changeBitRate("2D", 1300, 2500);
            LockEventReporter.startLock(1);
            LockEventReporter.unLock();
        }
        finally
        {
            // The instance from getInstance is shared by the whole process, so the tab is put back
            // even if a report throws.
            g.CurrentTabId = tab;
        }
        string[] lines = File.ReadAllLines(Path.Combine(dir, "java.log"));
        // Seven lines with fixed contents, in call order: ENTER gives event+9+8, a reset gives
        // event+14, and startLock(1) gives event+2+1.
        Assert.Equal(new[] { "event+9+8", "event+14", "event+10+EV_TAB+2+EV1", "event+13+1+2D+3D", "event+1+A+B", "event+8+2D+1300+2500", "event+2+1" },
            lines.Take(7).ToArray());
        // The unlock line ends in a number that is checked only for being digits.
        Assert.Matches("^event\\+3\\+1\\+\\d+$", lines[7]);

        // The page records carry the tab and page the media page was opened on; a tile's own play
        // button and a play refused offline record no page play.
        AppRun run = new AppRun();
        string h = "MainCanvas/Main/HorizPage/Item1", exit = "gaze UICanvas/Controller/Container_new/detailMenus/Exit";
        // Steps: go to page 2 of tab 2 and use a tile's own play button, then exit. Open the
        // tile's detail page and change the bit rate. Try Play offline, then Play on wifi, exit
        // the player and close the page.
        run.Run("Main", "gaze MainCanvas/Main/TabPanel/Tab(Clone)#2", "gaze MainCanvas/Main/PageBar/Forward", "look " + h, "gaze " + h + "/PlayButton",
            exit, "look " + h, "gaze " + h + "/DetailButton", "gaze MainCanvas/MediaPage/Info/BitRate#2", "net none",
            "gaze MainCanvas/MediaPage/Info/Play", "net wifi", "gaze MainCanvas/MediaPage/Info/Play", exit, "gaze MainCanvas/MediaPage/Close");
        // Expected: opening the page (4), the bit-rate change from 1300 to 2500 (5), the online
        // play at 2500 (6) and the close (7). Each is tagged VR_QJ and page 2. The regex keeps
        // only the event 4 to 7 lines.
        Assert.Equal(new[] { "event+4+VR_QJ+2", "event+5+VR_QJ+2+1300+2500", "event+6+VR_QJ+2+2500", "event+7+VR_QJ+2+True" },
            run.JavaLog().Split('\n').Where(l => System.Text.RegularExpressions.Regex.IsMatch(l, "^event\\+[4-7]\\+")).ToArray());
    }

    [Fact]
    public void UriParamsReadAndRewritten()
    {
        // Names match whole: "xy=1" is not taken for y.
        Assert.Equal("2", UriUtil.getValueByParam("a?xy=1&y=2", "y"));
        // An absent name gives an empty string.
        Assert.Equal("", UriUtil.getValueByParam("a?x=1&y=2", "z"));
        // Only the y parameter changes; xy and the value y of w stay as they were.
        Assert.Equal("p?xy=1&y=5&w=y", UriUtil.replaceValueByParam("p?xy=1&y=2&w=y", "y", "5"));
        // An absent name leaves the URL unchanged.
        Assert.Equal("p?x=1", UriUtil.replaceValueByParam("p?x=1", "z", "5"));
    }

    [Fact]
    public void TimeFormatAndSavedSceneId()
    {
        // 3723999 ms → 3723 s = 1 h 2 min 3 s; the leftover 999 ms is dropped.
        Assert.Equal("01:02:03", SecondFormat.format(3723999));
        // 59999 ms gives 59 s, not 60: it is cut down, not rounded.
        Assert.Equal("00:00:59", SecondFormat.format(59999));

        UseTempData();
        GlobalSceneInfo first = new GlobalSceneInfo();
        first.LoadRecordsInfo();
        // With no saved record the scene id is 1.
        Assert.Equal(1, first.getSceneID());
        first.setSceneID(3);
        GlobalSceneInfo next = new GlobalSceneInfo();
        next.LoadRecordsInfo();
        // setSceneID saved 3 where a new instance reading the records finds it.
        Assert.Equal(3, next.getSceneID());

        // An unreadable record leaves the default.
        File.WriteAllText(Path.Combine(Application.persistentDataPath, "Scene_RECORD.TXT"), "x");
        GlobalSceneInfo broken = new GlobalSceneInfo();
        broken.LoadRecordsInfo();
        Assert.Equal(1, broken.getSceneID());
    }

    [Fact]
    public void MovieStatPlayCountedByServer()
    {
        // A server of its own, so the counts are the data's: QJ06 has 95 plays, QJ12 110.
        using (MediaServer.Server server = MediaServer.Server.Start(0, 0))
        using (HttpClient http = new HttpClient())
        {
            // The hot-sorted list of VR_QJ, used to compare the order of the two codes.
            string hot = server.ContentUrl + "VRServer/API/V1/CategoryItem?categoryCode=VR_QJ&sortKey=hot";
            Func<bool> qj06First = () =>
            {
                string list = http.GetStringAsync(hot).Result;
                return list.IndexOf("\"QJ06\"") < list.IndexOf("\"QJ12\"");
            };
            string url = SystemConfig.PlayReportURL;
            // Report calls are sent to this private server by swapping the host part of the URL.
            // The finally block puts the URL back.
            SystemConfig.PlayReportURL = url.Replace(SystemConfig.HTTPHost, server.ContentUrl);
            GameObject mgr = new GameObject("UIMgr");
            mgr.AddComponent<MovieStat>();
            try
            {
                Assert.False(qj06First());
                // 95 + 16 = 111 plays, one more than QJ12's 110, so QJ06 should move ahead in the
                // hot sort.
                for (int i = 0; i < 16; i++)
                    MovieStat.ReportPlayByCode("QJ06");
                // The order is checked only after a frame has run.
                Engine.Frame(0.1f);
                Assert.True(qj06First());
            }
            finally
            {
                SystemConfig.PlayReportURL = url;
                UnityEngine.Object.Destroy(mgr);
            }
        }
    }

    [Fact]
    public void MessageAndNguiTipShowThenHide()
    {
        // The player's message (LockAngle: shown and hidden after its time).
        GameObject message = new GameObject("Message");
        message.AddComponent<TextMeshProUGUI>();
        MessageUtil util = message.AddComponent<MessageUtil>();
        message.SetActive(false);
        // AlertTipsScript finds its object by name and writes the NGUI label under it.
        GameObject tips = new GameObject("TipsManager");
        tips.AddComponent<AlertTipsScript>();
        GameObject label = new GameObject("Label");
        label.transform.parent = tips.transform;
        label.AddComponent<UILabel>();
        try
        {
            Engine.Frame(0.1f);
            // Shown for 2 s: still up after 1 s of frames, hidden once 2.1 s have passed.
            util.MessageShowAndHide("已解除锁定模式", 2f);
            Assert.True(message.activeSelf);
            Assert.Equal("已解除锁定模式", message.GetComponent<TextMeshProUGUI>().text);
            Engine.Frame(1f);
            Assert.True(message.activeSelf);
            Engine.Frame(1.1f);
            Assert.False(message.activeSelf);

            AlertTipsScript.displayTips("TipsManager", "first", 0.2f);
            Assert.Equal("first", label.GetComponent<UILabel>().text);
            // Only 0.1 s of frame time passes after the 0.2 s tip is shown. Hiding it thus rests
            // on the 300 ms of real time spent here.
            Thread.Sleep(300);
            Engine.Frame(0.1f);
            // A hidden tip has x scale 0, a shown one 1.
            Assert.Equal(0f, tips.transform.localScale.x);
            // A new tip shows again with its own text.
            AlertTipsScript.displayTips("TipsManager", "second", 5f);
            Engine.Frame(0.1f);
            Assert.Equal(1f, tips.transform.localScale.x);
            Assert.Equal("second", label.GetComponent<UILabel>().text);
        }
        finally
        {
            UnityEngine.Object.Destroy(message);
            UnityEngine.Object.Destroy(tips);
        }
    }

    [Fact]
    public void MainPartsReadoutAnalyticsSettingsSpinnerSliderPointer()
    {
        string fps = "MainCanvas/FPSCounter", bar = "MainCanvas/sliderVideoSeekBar", pointer = "MainCanvas/CardboardPointer";
        AppRun run = new AppRun();
        // Steps: toggle the FPS counter on and off, half a second each. Hit the seek bar at 100,
        // then look and look away. Look at the pointer, click at (50, 1000), then pause and
        // resume.
        string output = run.Run("Main",
            "key F", "wait 0.6", "show " + fps, "key F", "wait 0.6", "show " + fps,
            "show MainCanvas/LoadingIcon",
            "hit " + bar + " 100", "look " + bar, "show " + bar, "away " + bar, "show " + bar,
            "look " + pointer, "away " + pointer,
            "click 50 1000", "pause on", "pause off");

        // 10 frames a second: red.
        Assert.Matches("FPSText \"10[.,]00 FPS\" #FF0000", After(output, "show " + fps, 1));
        // Toggled off, the readout is empty.
        Assert.Contains("FPSText \"\"", After(output, "show " + fps, 2));
        // The spinner's tween is printed as -360° over 1.5 s with endless loops.
        Assert.Contains("LoadingIcon turning -360° in 1.5 s, endless", output);
        // With the gaze on the bar after the hit, its value reads 0.75.
        Assert.Contains("SeekValue \"0.75\"", After(output, "show " + bar, 1));
        // The value is gone once the gaze leaves.
        Assert.DoesNotContain("SeekValue", After(output, "show " + bar, 2));
        // 111 then 222, in that order, in the host's stderr.
        Assert.Matches("111\\r?\\n(.*\\n)*.*222", run.Log);
        string[] java = run.JavaLog().Split('\n').Where(l => l == "onResume" || l == "onPause" || l == "startSettingActivity").ToArray();
        // onResume at start, startSettingActivity from the click, then onPause and onResume from
        // pause on and off.
        Assert.Equal(new[] { "onResume", "startSettingActivity", "onPause", "onResume" }, java);
        // Steps is not used here, so the error check is made directly.
        Assert.DoesNotContain("error", output);
    }

    [Fact]
    public void UmengReportKeptAcrossSceneLoads()
    {
        UseTempData();
        GameObject umeng = new GameObject("UmengReport");
        umeng.AddComponent<UmengReport>();
        GameObject other = new GameObject("Other");
        // A builder that adds nothing, so loading a scene only clears the old objects.
        SceneManager.RegisterBuilder(name => { });
        try
        {
            SceneManager.LoadScene("2DMoviePlay");
            Engine.Frame(0.1f);
            // The other object is gone after the load; a destroyed object converts to false.
            Assert.False(other);
            // UmengReport is expected to be kept across the load.
            Assert.True(umeng);
        }
        finally
        {
            // Takes the test builder back out so other runs load scenes as before.
            SceneManager.RegisterBuilder(null);
            UnityEngine.Object.Destroy(umeng);
        }
    }
}
