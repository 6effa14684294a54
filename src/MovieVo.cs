using System;

/// <summary>
/// One movie tile: a catalogue item, a topic, an ad or a local file.
/// </summary>
public class MovieVo
{
    public string code = string.Empty;
    public string name = string.Empty;
    // 2D, 3D, SX3D, 180, 360, 360-3d, live_360, or topic / ad
    public string type = string.Empty;
    public string playUrl = string.Empty;
    public string horizontalPic = string.Empty;
    public string verticalPic = string.Empty;
    public string rating = string.Empty;
    public bool episoded;
    public bool isVIP;
    public bool displayMediaPage;

    // Live shows: "yyyy-MM-dd HH:mm:ss" or empty, and the times parsed (MinValue when empty).
    public string startTime = string.Empty;
    public DateTime startDateTime;
    public DateTime endDateTime;

    public bool isTopic;
    public bool isAd;
    public string adURL = string.Empty;
    public string adType = string.Empty;

    // The tab the item was loaded into.
    public string attachedChannel = string.Empty;
}
