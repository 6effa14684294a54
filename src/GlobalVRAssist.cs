/// <summary>
/// State of the PC assist: whether a server answers, its host name, and the refresh in progress.
/// </summary>
public class GlobalVRAssist
{
    private static GlobalVRAssist instance;

    public bool AssistAlive { get; set; }
    public bool InRefresh { get; set; }
    // Set when a refresh brought other items than those shown.
    public bool ContentChange { get; set; }
    // Items counted over the sub-tabs in the current refresh.
    public int TotalCount { get; set; }
    public string HostName { get; set; } = string.Empty;

    public string AssistCode
    {
        get { return SystemConfig.VRASSISTCode; }
    }

    public static GlobalVRAssist getInstance()
    {
        if (instance == null)
        {
            instance = new GlobalVRAssist();
        }
        return instance;
    }
}
