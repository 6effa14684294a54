/*
 * The detail button on a poster cell. Gazing at it starts a topic data load when the matching
 * topic tab has a topic id but no count yet. Selecting it checks the network, hides the parent
 * cell's buttons and then opens one of three things for the cell's movie: an ad confirmation
 * dialog, a topic page, or the media detail page.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UIItemDetailBtn : SelectedUtil
{
    SelectMovieUIMgr uiMgr;
    LoadMovieData loadMovie;

    // Use this for initialization
    void Start()
    {
        // A shorter gaze time than the default is needed to select this button.
        selectedTime = 1.5f;
        uiMgr = GameObject.Find("UIMgr").GetComponent<SelectMovieUIMgr>();
        loadMovie = GameObject.Find("UIMgr").GetComponent<LoadMovieData>();
    }

    public void OnTarget()
    {
        GetComponent<Image>().overrideSprite = Resources.Load<Sprite>("Texture/NewMenu/post_detail_hover");
        base.OnTarget();

        MovieVo movieinfo = transform.parent.GetComponent<UIItem>().MovieInfo;

        string topicTabId = GlobalMediaInfo.getInstance().CurrentTabId + SystemConfig.TOPIC_SEP + movieinfo.name;
        TabInfo info = GlobalMediaInfo.getInstance().GetTabInfo(topicTabId);

        if (info.totalCount <= 0 && info.topicID.Length > 0)
            loadMovie.StartLoadTopicData(info.topicID, topicTabId);
    }

    public void OutTarget()
    {
        GetComponent<Image>().overrideSprite = Resources.Load<Sprite>("Texture/NewMenu/post_detail_normal");
        base.OutTarget();
    }

    public override void Todo()
    {
        GetReticle().fillAmount = 0;

        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            AlertTips.netBrokenTips();
            return;
        }

        GetComponent<Image>().overrideSprite = Resources.Load<Sprite>("Texture/NewMenu/post_detail_normal");
        // Hides the parent cell's buttons and tips before the view changes.
        transform.parent.GetComponent<UIItem>().OutTarget();

        MovieVo movieinfo = transform.parent.GetComponent<UIItem>().MovieInfo;
        if (movieinfo.isAd)
        {
            Transform MainUITran = GameObject.Find("MainCanvas").transform.Find("Main");
            // The main UI is dimmed to 0.4 alpha while the ad confirmation dialog is open.
            MainUITran.GetComponent<CanvasGroup>().alpha = 0.4f;
            Transform quitAppConfirm = GameObject.Find("MainCanvas").transform.Find("QuitAppConfirm");
            quitAppConfirm.gameObject.SetActive(true);
            quitAppConfirm.GetComponent<QuitAppConfirm>().beginQuitApp(QuitAppConfirm.QuitType.OpenAD,movieinfo.adURL,movieinfo.adType);
        }
        else if (movieinfo.isTopic)
        {
            GlobalParameter.getInstance().PreTabId = GlobalMediaInfo.getInstance().CurrentTabId;
            uiMgr.showTopic(GlobalMediaInfo.getInstance().CurrentTabId + SystemConfig.TOPIC_SEP + movieinfo.name);
            EventReporter.reportTopicOpen(Uri.EscapeDataString(movieinfo.name));
        }
        else
        {
            bool mainShown = GameObject.Find("MainCanvas").transform.FindChild("Main").gameObject.activeSelf;
            // The report value is the movie code, "+", and 1 or 0 for whether the main UI was
            // visible, for example "abc+1".
            string s = string.Format("{0}+{1}", movieinfo.code, Convert.ToInt32(mainShown));
            EventReporter.reportOnRelatedEventWithParam(EventReporter.RelatedEvent.OPENMD, s);
            CurrentMovie.getInstance().CurrentMv = movieinfo;
            MediaPageLoader.loadMediaPage(true);
            CurrentMovie.getInstance().ImmPlay = false;
        }
    }
}
