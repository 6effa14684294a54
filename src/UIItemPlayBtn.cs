/*
 * The play button on a poster cell. For a live item outside its time window, selecting it shows a
 * tip and stops. Otherwise it makes the cell's movie current, starts it through playMedia and
 * reports the play events.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIItemPlayBtn : MediaPlayUtil
{
    public void OnTarget()
    {
        GetComponent<Image>().overrideSprite = Resources.Load<Sprite>("Texture/NewMenu/post_play_hover");
        base.OnTarget();
    }

    public void OutTarget()
    {
        GetComponent<Image>().overrideSprite = Resources.Load<Sprite>("Texture/NewMenu/post_play_normal");
        base.OutTarget();
    }

    public override void Todo()
    {
        GetReticle().fillAmount = 0;

        MovieVo movieinfo = transform.parent.GetComponent<UIItem>().MovieInfo;

        // 临时处理，如果当前是直播节目，判断直播时间是否符合
        if (movieinfo.type == "live_360" && movieinfo.startTime != string.Empty)
        {
            DateTime now = DateTime.Now;

            // Only times strictly after the end or before the start are refused, so play works at
            // exactly either bound.
            if (now > movieinfo.endDateTime)
            {
                string text = "抱歉，直播已经结束了！\n请观看其他节目~";
                AlertTips.displayTips("AlertTips", text, 5);
                return;
            }
            if (now < movieinfo.startDateTime)
            {
                string text = string.Format("抱歉，直播还未开始！\n直播时间在{0}，请准时观看哦！", movieinfo.startDateTime.ToString("yyyy/MM/dd HH:mm"));
                AlertTips.displayTips("AlertTips", text, 5);
                return;
            }
        }

        // When the main UI is hidden, the report pairs the previously current movie's code with
        // the new one. That is why it runs before CurrentMv is replaced.
        if (!GameObject.Find("MainCanvas").transform.FindChild("Main").gameObject.activeSelf)
        {
            string s = string.Format("{0}+{1}", CurrentMovie.getInstance().CurrentMv.code, movieinfo.code);
            EventReporter.reportOnRelatedEventWithParam(EventReporter.RelatedEvent.PLAYMV, s);
        }
        CurrentMovie.getInstance().CurrentMv = movieinfo;
        playMedia();
        CurrentMovie.getInstance().ImmPlay = true;

        // For local movies, an extra report joins these values with "+": the IsRealLocalMv result,
        // the tab id, the type, a fixed platform string and the escaped name.
        if (CurrentMovie.getInstance().IsLocalMv())
        {
            string s = string.Format("{0}+{1}+{2}+{3}+{4}",
            CurrentMovie.getInstance().IsRealLocalMv(),
            GlobalMediaInfo.getInstance().CurrentTabId,
            CurrentMovie.getInstance().CurrentMv.type,
            "Android",
            Uri.EscapeDataString(CurrentMovie.getInstance().CurrentMv.name));
            EventReporter.reportOnAssistEventWithParam(EventReporter.AssistEvent.PLAY, s);
        }
    }
}
