public class CrashReport
{
    /// <summary>
    /// The distribution channel of this install, as the Java side knows it.
    /// </summary>
    public static string getChannelNumber()
    {
        return CommuInterface.getJavaClass().CallStatic<string>("getChannelNumber");
    }
}
