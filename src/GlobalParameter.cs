/// <summary>
/// State kept across scenes for one run.
/// </summary>
public class GlobalParameter
{
    private static GlobalParameter instance;

    // Help already shown in this run.
    public FirstStartVo firstStartVo = new FirstStartVo();
    // Volume to restore on unmute.
    public float volumeRecord = 1f;

    public bool ExistQRCodeInfoFlag { get; set; }
    public bool PlayFrom2D { get; set; }
    public bool SingleScreen { get; set; }
    // The tab to go back to from a local menu or a topic.
    public string PreTabId { get; set; } = string.Empty;

    public static GlobalParameter getInstance()
    {
        if (instance == null)
        {
            instance = new GlobalParameter();
        }
        return instance;
    }
}
