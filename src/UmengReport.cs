/*
 * Forwards app pause and resume to a static Java reporting class through Unity's Android bridge,
 * passing the current activity each time. Awake reports the first resume and keeps the object
 * alive across scene loads, and an optional debug button calls the Java class by hand.
 */
using UnityEngine;

/// <summary>
/// 友盟统计调用
/// </summary>
public class UmengReport : MonoBehaviour
{
    private AndroidJavaObject currentActivity;
    private AndroidJavaClass report;
    bool isDebug;
    GUIStyle guiStyle = new GUIStyle();
    string text = string.Empty;

    private void Awake()
    {
        // Initialisation runs before DontDestroyOnLoad, so the first resume is reported as soon as
        // the object wakes.
        initUmengReport();
        DontDestroyOnLoad(this.transform.gameObject);
    }

    /// <summary>
    /// 初始化友盟统计
    /// </summary>
    void initUmengReport()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        //activity
        currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
        //统计类
        report = new AndroidJavaClass("com.gardario.umengreport.UmengReport");
        report.CallStatic("onResume", currentActivity);
    }

    /// <summary>
    /// 暂停进入后台调用
    /// </summary>
    /// <param name="paused"></param>
    void OnApplicationPause(bool paused)
    {
        // Skips forwarding if initialisation never assigned the Java class.
        if (report == null) return;
        if (paused)
        {//进入后台
            report.CallStatic("onPause", currentActivity);
        }
        else
        {//进入前台
            report.CallStatic("onResume", currentActivity);
        }

    }

    void OnGUI()
    {
        if (!isDebug) return;
        // Each side is 30% of the screen, for example at (576, 324) with size 576x324 on a
        // 1920x1080 screen.
        if (GUI.Button(new Rect(Screen.width * 0.3f, Screen.height * 0.3f, Screen.width * 0.3f, Screen.height * 0.3f), "Click"))
        {
            try
            {
                report.CallStatic("report_onPause", currentActivity);
            }
            catch (System.Exception ex)
            {
                Debug.Log(ex.GetBaseException());
                text += ex.GetBaseException();
            }
            // Text builds up across clicks, and this marker is added even after an exception.
            text += "Launch.....";
        }
        guiStyle.fontSize = 30;
        GUILayout.Label(text, guiStyle);
    }
}
