using UnityEngine;

public class CrashReport
{
    /// <summary>
    /// The distribution channel of this install, as the Java side knows it.
    /// </summary>
    public static string getChannelNumber()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.CommuInterface");
        return jc.CallStatic<string>("getChannelNumber");
    }
}
