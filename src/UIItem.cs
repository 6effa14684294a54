/*
 * Shows one movie poster cell. init fills the title, shows a shared placeholder, loads the poster
 * in a coroutine and picks a corner label from the movie's VIP flag, type and channel. OnTarget
 * and OutTarget run as the cell is gazed at and left: they scroll an overlong title, show
 * live-time or watch-progress tips and toggle the detail, play and collect buttons. Those buttons
 * reach this component through their parent. currentCoroutineId ties each poster load to the init
 * that started it, so a reused cell shows only its current movie's picture.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UIItem : MonoBehaviour
{
    public RawImage bigPic;
    public TextMeshProUGUI title;
    public GameObject detailButton;
    public GameObject playButton;
    public GameObject videoType;
    public GameObject tipImage;
    public GameObject collectButton;

    /// <summary>
    /// Chooses which URL init loads: horizontalPic or verticalPic.
    /// </summary>
    public enum IconType
    {
        HORIZONTAL,
        VERTICAL
    }
    public IconType iconType;

    /// <summary>
    /// True when setText had to cut the title; only such titles scroll on gaze.
    /// </summary>
    private bool ledFlag;
    private MovieVo movieInfo;
    private int itemWidth;
    private int maxCount;
    private static UnityEngine.Texture TexturePrefab;

    /// <summary>
    /// Raised on every init, so a load that finishes late for an earlier movie does not
    /// overwrite the poster or the placeholder.
    /// </summary>
    private int currentCoroutineId;

    /// <summary>
    /// The poster downloaded last, freed when the next one arrives.
    /// </summary>
    private Texture2D loadedPic;

    /// <summary>
    /// The placeholder and the id bump come before the early return for an empty name. An
    /// empty-name movie therefore still clears the old poster and cancels its pending load, but it
    /// also skips the corner-label code below. Offline, no load starts and the placeholder stays.
    /// </summary>
    public void init(MovieVo movieVo)
    {
        // 显示默认图header
        if (TexturePrefab == null)
        {
            TexturePrefab = Resources.Load<Texture>("loading");
        }
        movieInfo = movieVo;
        setText();

        bigPic.texture = TexturePrefab;
        currentCoroutineId++;

        if (movieInfo.name.Length <= 0)
            return;

        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            if (iconType == IconType.HORIZONTAL)
            {
                StartCoroutine(loadMovieImg(movieInfo.horizontalPic, currentCoroutineId));
            }
            else
            {
                StartCoroutine(loadMovieImg(movieInfo.verticalPic, currentCoroutineId));
            }
        }

        // VIP wins over every other label. Otherwise the type label (360 and 180 share one, as do
        // 3D and SX3D) is used only for channels that checkShowCorner accepts. Elsewhere only
        // live_360 items get a label.
        if (movieVo.isVIP)
        {
            GameObject typeLabel = gameObject.transform.Find("VideoType").gameObject;
            typeLabel.SetActive(true);
            typeLabel.GetComponent<Image>().overrideSprite = Resources.Load<Sprite>("Texture/NewMenu/VIP_poster");
        }
        else if (checkShowCorner())
        {
            GameObject typeLabel = gameObject.transform.Find("VideoType").gameObject;

            if (movieInfo.type == "360" || movieInfo.type == "180")
            {
                typeLabel.GetComponent<Image>().overrideSprite = Resources.Load<Sprite>("Texture/NewMenu/label_360");
                typeLabel.SetActive(true);
            }
            else if (movieInfo.type == "3D" || movieInfo.type == "SX3D")
            {
                typeLabel.GetComponent<Image>().overrideSprite = Resources.Load<Sprite>("Texture/NewMenu/label_3D");
                typeLabel.SetActive(true);
            }
            else if (movieInfo.type == "live_360")
            {
                typeLabel.GetComponent<Image>().overrideSprite = Resources.Load<Sprite>("Texture/NewMenu/label_live");
                typeLabel.SetActive(true);
            }
            else
            {
                typeLabel.SetActive(false);
            }
        }
        else
        {
            if (movieInfo.type == "live_360")
            {
                // The live label shows only from startDateTime to endDateTime inclusive, and
                // updateTip keeps rechecking it until the end time has passed.
                DateTime now = DateTime.Now;
                GameObject typeLabel = gameObject.transform.Find("VideoType").gameObject;
                typeLabel.GetComponent<Image>().overrideSprite = Resources.Load<Sprite>("Texture/NewMenu/label_live");
                typeLabel.SetActive(now >= movieInfo.startDateTime && now <= movieInfo.endDateTime);
                if (now <= movieInfo.endDateTime)
                {
                    StartCoroutine(updateTip());
                }
            }
            else
            {
                GameObject typeLabel = gameObject.transform.Find("VideoType").gameObject;
                if (typeLabel.activeSelf)
                    typeLabel.SetActive(false);
            }
        }
    }

    /// <summary>
    /// maxCount is computed once. Example: width 300 and font size 24 give maxCount 12, so a
    /// 15-character name shows its first 11 characters followed by "...".
    /// </summary>
    private void setText()
    {
        // 计算UI宽度
        if (itemWidth == 0)
        {
            itemWidth = (int)GetComponent<RectTransform>().sizeDelta.x;
            //区域宽度/字符大小 获取最大显示字数，如果名称过大，省略。
            maxCount = (int)(itemWidth / title.fontSize);
        }

        if (movieInfo.name.Length <= maxCount)
        {
            title.text = movieInfo.name;
            ledFlag = false;
        }
        else
        {
            title.text = movieInfo.name.Substring(0, maxCount - 1) + "...";
            ledFlag = true;
        }
    }

    /// <summary>
    /// Shows the full name and moves the title to local x equal to minus the cell width, looping
    /// forever after a 0.4 s delay. The duration uses integer division: a 15-character name takes 7
    /// s.
    /// </summary>
    private void startLed()
    {
        if (ledFlag)
        {
            title.text = movieInfo.name;
            title.transform.DOLocalMoveX(-itemWidth, movieInfo.name.Length / 2).SetLoops(-1).SetDelay(0.4f);
        }
    }

    /// <summary>
    /// Rewinds the tween to its start before killing it, so the title returns to place, and then
    /// setText restores the cut text.
    /// </summary>
    private void stopLed()
    {
        if (ledFlag)
        {
            title.transform.DORewind(true);
            title.transform.DOKill(false);
            setText();
        }
    }

    /// <summary>
    /// Only ZB-channel live items with a start time are checked; for any other item the coroutine
    /// ends at once. It rechecks once a minute by starting a fresh copy of itself and stops after
    /// the end time.
    /// </summary>
    IEnumerator updateTip()
    {
        if (movieInfo.attachedChannel == SystemConfig.ZBCode && movieInfo.type == "live_360" && movieInfo.startTime != string.Empty)
        {
            DateTime now = DateTime.Now;
            GameObject typeLabel = gameObject.transform.Find("VideoType").gameObject;
            if (now >= movieInfo.startDateTime && now <= movieInfo.endDateTime)
            {
                if (!typeLabel.activeSelf)
                    typeLabel.SetActive(true);
            }
            else
            {
                if (typeLabel.activeSelf)
                    typeLabel.SetActive(false);
            }
            if (now <= movieInfo.endDateTime)
            {
                yield return new WaitForSeconds(60);
                StartCoroutine(updateTip());
            }
        }
    }

    /// <summary>
    /// 根据给定的url地址异步加载图片【協程】
    /// </summary>
    /// <param name="picUrl">图片地址</param>
    IEnumerator loadMovieImg(string picUrl, int coroutineId)
    {
        // The result is applied only without an error and only if no later init has bumped
        // currentCoroutineId. The previous downloaded poster is then destroyed before the new one
        // replaces it.
        string filePath = ImageLoader.getInstance().GetImageFilePath(picUrl);

        WWW www = new WWW(filePath);
        yield return www;

        if (String.IsNullOrEmpty(www.error) && coroutineId == currentCoroutineId)
        {
            Destroy(loadedPic);
            loadedPic = www.texture;
            bigPic.texture = loadedPic;
            bigPic.texture.wrapMode = TextureWrapMode.Clamp;
        }
    }

    public MovieVo MovieInfo
    {
        get { return movieInfo; }
    }

    /// <summary>
    /// A live item outside its time window shows a tip (ended, or its start time) and sets tagValid
    /// false, which keeps every button hidden. Inside the window, a TJ-channel item switches to the
    /// on-air label, and OutTarget switches it back.
    /// </summary>
    public void OnTarget()
    {
        startLed();

        bool tagValid = true;
        if (movieInfo != null && movieInfo.type == "live_360" && movieInfo.startTime != string.Empty)
        {
            DateTime now = DateTime.Now;
            if (movieInfo.startDateTime <= now && movieInfo.endDateTime >= now)
            {
                if (movieInfo.attachedChannel == SystemConfig.TJCode)
                {
                    videoType.GetComponent<Image>().overrideSprite = Resources.Load<Sprite>("Texture/NewMenu/label_onlive");
                }
            }
            else
            {
                tipImage.SetActive(true);
                string text = "已结束";
                if (movieInfo.startDateTime > now)
                {
                    text = string.Format("开播时间：{0}", movieInfo.startDateTime.ToString("yyyy/MM/dd HH:mm"));
                }

                tipImage.transform.Find("Text").GetComponent<Text>().text = text;
                tagValid = false;
            }
        }

        // The recorded position is divided by 1000, and 5 s are taken off when it is over 5.
        // Example: 3725000 gives 3725, then 3720, shown as 01 : 02 : 00.
        if (movieInfo != null && GlobalMediaInfo.getInstance().CurrentTabId == SystemConfig.HistoryCode)
        {
            tipImage.SetActive(true);

            int position = PlayRecorder.GetPlayPosition(movieInfo.code)/1000;
            if (position > 5)
            {
                position -= 5;
            }
            string timetext = string.Format("观看至：{0:00} : {1:00} : {2:00}", position / 3600, position % 3600 / 60, position % 60);
            if (movieInfo.episoded)
            {
                timetext = string.Format("观看至 {0}集 {1:00}:{2:00}:{3:00}",GlobalPlayRecord.getInstance().GetPlayEpisode(movieInfo.code), position / 3600, position % 3600 / 60, position % 60);
            }

            tipImage.transform.Find("TextMeshPro Text").GetComponent<TextMeshProUGUI>().text = timetext;
        }

        // Topics and ads offer only the detail button. Other items always get play, plus detail
        // when displayMediaPage is set. Collect appears only on the collection tab.
        if (tagValid)
        {
            if (movieInfo.isTopic || movieInfo.isAd)
            {
                detailButton.SetActive(true);
            }
            else
            {
                if (movieInfo.displayMediaPage)
                    detailButton.SetActive(true);
                playButton.SetActive(true);
            }
            if (GlobalMediaInfo.getInstance().CurrentTabId == SystemConfig.CollectionCode)
            {
                collectButton.SetActive(true);
            }
        }
    }

    public void OutTarget()
    {
        stopLed();
        detailButton.SetActive(false);
        playButton.SetActive(false);
        if (collectButton != null)
            collectButton.SetActive(false);
        if (tipImage.activeSelf)
            tipImage.SetActive(false);
        if (movieInfo != null)
        {
            if (movieInfo.type == "live_360" && movieInfo.startTime != string.Empty && movieInfo.attachedChannel == SystemConfig.TJCode)
            {
                videoType.GetComponent<Image>().overrideSprite = Resources.Load<Sprite>("Texture/NewMenu/label_live");
            }
        }
    }

    /// <summary>
    /// True for items in the TJ or history channel, or whose channel's GetPCode result is the
    /// assist or BDBF code.
    /// </summary>
    bool checkShowCorner()
    {
        if (movieInfo.attachedChannel == SystemConfig.TJCode || movieInfo.attachedChannel == SystemConfig.HistoryCode
            || GlobalMediaInfo.getInstance().GetPCode(movieInfo.attachedChannel) == GlobalVRAssist.getInstance().AssistCode
            || GlobalMediaInfo.getInstance().GetPCode(movieInfo.attachedChannel) == SystemConfig.BDBFCode)
        {
            return true;
        }

        return false;
    }
}
