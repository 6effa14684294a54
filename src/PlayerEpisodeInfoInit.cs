/*
 * Fills a fixed row of episode slots with one page of the current movie's episodes and keeps the
 * page start as its state. The panel calls initInfo(true) when it is shown, and that call moves
 * the start to the page that holds the current episode. The page buttons first check couldPageUp
 * or couldPageDown, then shift the start by one page with IncreaseStartEpisode or
 * DecreaseStartEpisode. They then call initInfo(false), which redraws from the shifted start
 * without recomputing it. Each visible slot gets an episode name, the episode index for
 * PlayerEpisodeItem, and a highlighted or dimmed look that depends on whether it is the episode
 * now playing.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class PlayerEpisodeInfoInit : MonoBehaviour
{
    public enum ItemTag
    {
        TVItemTag = 0,
        VarietyItemTag
    };

    public ItemTag itemTag;
    /// <summary>
    /// Page size. It is overwritten from episodes.Count on the first init, so the inspector value
    /// only matters before then.
    /// </summary>
    public int episodeItemCount;
    /// <summary>
    /// Index of the episode shown in the first slot. After initStartEpisode it is a multiple of
    /// episodeItemCount, and paging moves it only in whole pages.
    /// </summary>
    private int startEpisode;
    public List<Transform> episodes;

    /// <summary>
    /// Variety titles longer than this are cut short and given a trailing ellipsis.
    /// </summary>
    private int maxTitleLen = 10;

    /// <summary>
    /// Rounds the current episode down to the start of its page using integer division. With 6
    /// slots and episode 14, 14 / 6 * 6 = 12, so the slots show episodes 12 to 17. An empty
    /// episodes list makes the division throw.
    /// </summary>
    void initStartEpisode()
    {
        episodeItemCount = episodes.Count;
        int currentEpisodeIndex = CurrentMovie.getInstance().EpisodeIndex;
        startEpisode = currentEpisodeIndex / episodeItemCount * episodeItemCount;

        Debug.Log("startEpisode1: " + startEpisode + " " + currentEpisodeIndex);
    }

    /// <summary>
    /// There is no bound check here; callers ask couldPageUp or couldPageDown first.
    /// </summary>
    public void IncreaseStartEpisode()
    {
        startEpisode += episodeItemCount;
    }

    public void DecreaseStartEpisode()
    {
        startEpisode -= episodeItemCount;
    }

    public bool couldPageUp()
    {
        return startEpisode - episodeItemCount >= 0;
    }

    /// <summary>
    /// True when the next page holds at least one released episode. With start 12, 6 slots and
    /// updated 18, the test 18 &lt; 18 fails, so there is no next page. It indexes MovieDetailInfo
    /// directly, so the movie's detail must already be loaded.
    /// </summary>
    public bool couldPageDown()
    {
        MovieVo movie = CurrentMovie.getInstance().CurrentMv;
        MovieDetail md = GlobalMediaInfo.getInstance().MovieDetailInfo[movie.code];

        return startEpisode + episodeItemCount < md.updated;
    }

    /// <summary>
    /// Passing true recomputes the page start from the current episode. Passing false keeps the
    /// start set by paging or by a prior call, so the visible page does not jump.
    /// </summary>
    public void initInfo(bool firstInit)
    {

        if (firstInit)
        {
            initStartEpisode();
        }

        Debug.Log("startEpisode2: " + startEpisode);

        int currentEpisodeIndex = CurrentMovie.getInstance().EpisodeIndex;
        MovieVo movie = CurrentMovie.getInstance().CurrentMv;

        // If no detail is loaded for the movie, nothing is drawn and the slots keep what they
        // showed before.
        if (GlobalMediaInfo.getInstance().MovieDetailInfo.ContainsKey(movie.code))
        {
            MovieDetail md = GlobalMediaInfo.getInstance().MovieDetailInfo[movie.code];
            for (int i = 0; i < episodeItemCount; i++)
            {
                int episodeIndex = i + startEpisode;
                // md.updated serves as the count of available episodes. Slots past it are hidden,
                // so the last page can be only partly filled.
                if (episodeIndex < md.updated)
                {
                    episodes[i].gameObject.SetActive(true);
                    if (md.IsVariety())
                    {
                        // Only variety titles are truncated: a 14-character name becomes its first
                        // 10 characters followed by ". . .".
                        if (md.episodesInfo[episodeIndex].name.Length <= maxTitleLen)
                        {
                            episodes[i].GetComponentInChildren<TextMeshProUGUI>().text = md.episodesInfo[episodeIndex].name;
                        }
                        else
                        {
                            episodes[i].GetComponentInChildren<TextMeshProUGUI>().text = md.episodesInfo[episodeIndex].name.Substring(0, maxTitleLen) + ". . .";
                        }
                    }
                    else
                    {
                        episodes[i].GetComponentInChildren<TextMeshProUGUI>().text = md.episodesInfo[episodeIndex].name;
                    }
                    // PlayerEpisodeItem compares this index with the current episode, and uses it
                    // to reload playback when the slot is selected.
                    episodes[i].GetComponentInChildren<PlayerEpisodeItem>().Episode = episodeIndex;
                    GameObject textChild = episodes[i].Find("TextMeshPro Text").gameObject;

                    // White at alpha 153 marks the other episodes; full alpha marks the one
                    // playing.
                    Color32 textColor;
                    textColor.r = 255;
                    textColor.g = 255;
                    textColor.b = 255;
                    textColor.a = 153;

                    if (episodeIndex == currentEpisodeIndex)
                    {
                        textColor.a = 255;
                        if (md.IsVariety())
                        {
                            episodes[i].GetComponent<Image>().overrideSprite = (Sprite)Resources.Load("Texture/NewPlay/episode/show_chosen", typeof(Sprite));
                        }
                        else
                        {
                            episodes[i].GetComponent<Image>().overrideSprite = (Sprite)Resources.Load("Texture/NewPlay/episode/drama_chosen", typeof(Sprite));
                        }
                    }
                    else
                    {
                        textColor.a = 153;
                        if (md.IsVariety())
                        {
                            episodes[i].GetComponent<Image>().overrideSprite = (Sprite)Resources.Load("Texture/NewPlay/episode/show_unchosen", typeof(Sprite));
                        }
                        else
                        {
                            episodes[i].GetComponent<Image>().overrideSprite = (Sprite)Resources.Load("Texture/NewPlay/episode/drama_unchosen", typeof(Sprite));
                        }
                    }

                    textChild.GetComponent<TextMeshProUGUI>().color = textColor;
                }
                else
                {
                    episodes[i].gameObject.SetActive(false);
                    continue;
                }
            }
        }
    }
}
