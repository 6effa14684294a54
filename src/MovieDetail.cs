using System.Collections.Generic;

/// <summary>
/// The detail of a movie (ItemDetail), or of one episode (PlayUrl: only playInfos).
/// </summary>
public class MovieDetail
{
    public string name = string.Empty;
    public string year = string.Empty;
    // Seconds, as text.
    public string duration = string.Empty;
    public string genre = string.Empty;
    public string director = string.Empty;
    public string actor = string.Empty;
    public string description = string.Empty;
    public string rating = string.Empty;
    public string image = string.Empty;
    // Episodes available so far.
    public int updated;
    public bool variety;
    public List<EpisodeInfo> episodesInfo = new List<EpisodeInfo>();
    public List<string> recommendTags = new List<string>();
    // Related movies by recommend tag.
    public Dictionary<string, List<MovieVo>> relatedInfo = new Dictionary<string, List<MovieVo>>();
    public List<PlayInfo> playInfos = new List<PlayInfo>();

    public bool IsVariety()
    {
        return variety;
    }
}
