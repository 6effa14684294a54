using UnityEngine;

/// <summary>
/// Calls into the app's Java side (com.unity3d.player.CommuInterface).
/// </summary>
public class CommuInterface
{
    private static AndroidJavaClass javaClass;

    // Also used by CrashReport and QRCodeInfoUtil: one Java class serves them all.
    internal static AndroidJavaClass getJavaClass()
    {
        if (javaClass == null)
        {
            javaClass = new AndroidJavaClass("com.unity3d.player.CommuInterface");
        }
        return javaClass;
    }

    public static void RecordLog(string info)
    {
        getJavaClass().CallStatic("RecordLog", info);
    }

    public static bool supportGyro()
    {
        return getJavaClass().CallStatic<bool>("supportGyro");
    }

    public static bool deviceLandscapeRight()
    {
        return getJavaClass().CallStatic<bool>("deviceLandscapeRight");
    }

    /// <summary>
    /// JSON list of the local video files of the given kind.
    /// </summary>
    public static string getLocalData(int vtype)
    {
        return getJavaClass().CallStatic<string>("getLocalData", vtype);
    }

    public static void openAD(string url)
    {
        getJavaClass().CallStatic("openAD", url);
    }

    /// <summary>
    /// Opens the membership purchase page.
    /// </summary>
    public static void openVIP()
    {
        getJavaClass().CallStatic("openVIP");
    }

    public static void preLoad(string url, bool b, int rate)
    {
        getJavaClass().CallStatic("preLoad", url, b, rate);
    }

    public static void reportScreenSwitch(string type, string scene)
    {
        getJavaClass().CallStatic("reportScreenSwitch", type, scene);
    }

    public static void startAcceler()
    {
        getJavaClass().CallStatic("startAcceler");
    }

    public static void stopAcceler()
    {
        getJavaClass().CallStatic("stopAcceler");
    }
}
