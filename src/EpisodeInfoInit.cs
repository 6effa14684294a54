/**
 * 剧集菜单的初始化类
 * */

using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Fills a fixed set of episode slots with one page of episodes. startEpisode holds the first
/// episode index shown and is kept a multiple of the slot count.
/// </summary>
public class EpisodeInfoInit : MonoBehaviour
{

    public enum ItemTag
    {
        TVItemTag = 0,//电视剧的Item
        VarietyItemTag = 1,//综艺节目的item
    }

    public ItemTag itemTag;

    //剧集菜单条目数量
    private int episodeItemCount;

    //开始的剧集数量
    private int startEpisode;

    /// <summary>
    /// The number of slots is the page size. initInfo expects each slot to have an Image, an
    /// EpisodeItem in its children, a child named "TextMeshPro Text", and a marker as child 1.
    /// </summary>
    public List<Transform> episodes;

    Transform episodePageUp, episodePageDown;

    /// <summary>
    /// Variety titles longer than 16 characters are cut to 16 and followed by ". . .".
    /// </summary>
    private int maxTitleLen = 16;

    /** 初始化剧集菜单的开始集 **/
    void initStartEpisode()
    {
        episodeItemCount = episodes.Count;
        int realIndex = CurrentMovie.getInstance().EpisodeIndex;
        // Integer division rounds down to the start of the page holding the current episode. For
        // example, with 6 slots and EpisodeIndex 13, 13 / 6 = 2, so the page starts at 12 and
        // shows 12 to 17.
        startEpisode = (realIndex / episodeItemCount) * episodeItemCount;
        Debug.Log("startEpisode1: " + startEpisode + " " + realIndex);
    }

    /** 增加剧集菜单的开始集 **/
    public void IncreaseStartEpisode()
    {
        // Moves a whole page forward without checking range. couldPageDown reports whether that
        // step leaves anything to show.
        startEpisode += episodeItemCount;
    }

    /** 减少剧集菜单的开始集 **/
    public void DecreaseStartEpisode()
    {
        // Moves a whole page back without checking range. couldPageUp reports whether the result
        // would stay at 0 or above.
        startEpisode -= episodeItemCount;
    }

    /** 是否能上翻页 **/
    public bool couldPageUp()
    {
        // With 6 slots, a start of 6 gives 0 >= 0, so paging up is allowed. A start of 0 gives -6,
        // so it is not.
        return startEpisode - episodeItemCount >= 0;
    }

    /** 是否能下翻页 **/
    public bool couldPageDown()
    {
        MovieVo vo = CurrentMovie.getInstance().CurrentMv;
        MovieDetail detail = GlobalMediaInfo.getInstance().MovieDetailInfo[vo.code];
        // updated is the count of episodes to show. With start 12, 6 slots and updated 18, 18 < 18
        // is false, so there is no next page.
        return startEpisode + episodeItemCount < detail.updated;
    }

    /** 初始化剧集菜单 **/
    public void initInfo(bool firstInit)
    {
        MovieVo vo = CurrentMovie.getInstance().CurrentMv;
        // A first init finds the page buttons, toggles them and recomputes startEpisode from the
        // current episode. Later calls keep startEpisode as paged and only redraw. A call with
        // false before any first init finds episodeItemCount still 0, so the loop draws nothing.
        if (firstInit)
        {

            MovieDetail detail = GlobalMediaInfo.getInstance().MovieDetailInfo[vo.code];
            if (episodePageUp == null)
            {
                // The page buttons are looked up as siblings under the parent only once, then kept
                // in the fields.
                episodePageUp = transform.parent.FindChild("EpisodePageUp");
                episodePageDown = transform.parent.FindChild("EpisodePageDown");
            }
            // When every episode fits on one page, both page buttons are hidden.
            if (detail.updated <= episodes.Count)
            {
                episodePageUp.gameObject.SetActive(false);
                episodePageDown.gameObject.SetActive(false);
            }
            else
            {
                episodePageUp.gameObject.SetActive(true);
                episodePageDown.gameObject.SetActive(true);
            }


            initStartEpisode();
        }
        Debug.Log("startEpisode2: " + startEpisode);
        int realIndex = CurrentMovie.getInstance().EpisodeIndex;

        if (GlobalMediaInfo.getInstance().MovieDetailInfo.ContainsKey(vo.code))
        {
            MovieDetail detail = GlobalMediaInfo.getInstance().MovieDetailInfo[vo.code];
            for (int i = 0; i < episodeItemCount; i++)
            {
                int index = i + startEpisode;
                // Slots past the last episode are scaled to zero rather than deactivated. Used
                // slots are scaled back to one, so a slot hidden on one page shows again on the
                // next.
                if (index < detail.updated)
                {
                    episodes[i].transform.localScale = Vector3.one;

                    if (detail.IsVariety())
                    {
                        // For example, a 20-character variety title shows its first 16 characters
                        // plus ". . .". TV episode names are always shown in full.
                        if (detail.episodesInfo[index].name.Length <= maxTitleLen)
                        {
                            episodes[i].GetComponentInChildren<TextMeshProUGUI>().text = detail.episodesInfo[index].name;
                        }
                        else
                        {
                            episodes[i].GetComponentInChildren<TextMeshProUGUI>().text = detail.episodesInfo[index].name.Substring(0, maxTitleLen) + ". . .";
                        }
                    }
                    else
                    {
                        episodes[i].GetComponentInChildren<TextMeshProUGUI>().text = detail.episodesInfo[index].name;
                    }
                    // The slot's EpisodeItem is told which absolute episode index it now stands
                    // for, not its position on the page.
                    episodes[i].GetComponentInChildren<EpisodeItem>().Episode = index;

                    if (detail.episodesInfo[index].vipFlag)
                    {
                        episodes[i].GetChild(1).gameObject.SetActive(true);
                    }
                    else
                    {
                        episodes[i].GetChild(1).gameObject.SetActive(false);
                    }

                    //综艺暗显
                    if (detail.IsVariety())
                    {
                        if (index < realIndex)
                        {
                            episodes[i].GetComponent<Image>().color = Constant.darkColor;
                        }
                        else if (index == realIndex)
                        {
                            episodes[i].GetComponent<Image>().color = Constant.selectedColor;
                        }
                        else
                        {
                            episodes[i].GetComponent<Image>().color = Constant.normalColor;
                        }
                    }
                    else
                    {
                        if (index < realIndex)
                        {
                            episodes[i].GetComponent<Image>().overrideSprite = Resources.Load<Sprite>("Texture/NewMedia/bg_dark");
                        }
                        else if (index == realIndex)
                        {
                            episodes[i].GetComponent<Image>().overrideSprite = Resources.Load<Sprite>("Texture/NewMedia/bg_chosen");
                        }
                        else
                        {
                            episodes[i].GetComponent<Image>().overrideSprite = Resources.Load<Sprite>("Texture/NewMedia/bg_normal");
                        }
                    }
                    if (index == realIndex)
                    {
                        episodes[i].transform.FindChild("TextMeshPro Text").GetComponent<TextMeshProUGUI>().color = Constant.selectedTextColor;
                    }
                    else
                    {
                        episodes[i].transform.FindChild("TextMeshPro Text").GetComponent<TextMeshProUGUI>().color = Constant.normalTextColor;
                    }

                }
                else
                {
                    episodes[i].transform.localScale = Vector3.zero;
                }
            }
        }
    }
}
