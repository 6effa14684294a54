/// <summary>
/// One quality of a movie or episode: bitrate, its label and the stream URL.
/// </summary>
public class PlayInfo
{
    public int bitrate;
    public string desc = string.Empty;
    public string url = string.Empty;
}
