/**
*埋点的上报类
**/

using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Each report is a string of fields joined by '+', starting with EVENTLABEL and an EventType
/// number, handed to CommuInterface.RecordLog.
/// </summary>
public class EventReporter
{
    /// <summary>
    /// Values up to EVENTID are implicit, TABCHANGE 1 through EVENTID 9, and the rest are explicit
    /// from 10. The number is what reaches the log, so reordering members changes the logged codes.
    /// </summary>
    public enum EventType
    {
        UNKNOWN = 0,//未知的事件
        TABCHANGE,//大分类切换
        LOCKSTART,//锁定的启动
        LOCKEND,//锁定的退出
        PAGEOPEN,//二级页的打开
        PAGECHANGEPLAYRATE,//二级页内切换清晰度
        PAGEPLAY,//二级页内播放
        PAGECLOSE,//二级页关闭
        PLAYERCHANGEPLAYRATE,//播放器内切换清晰度
        EVENTID,//事件event的上报
        IMMPLAY = 10,//直接播放的埋点
        SECONDMENU = 11, //二级菜单的展开
        SORTMENU = 12, //排序菜单的展开
        ASSISTEVENT = 13,//播放辅助事件的上报   赞，踩，跳过
        RESETEVENT = 14,//重新访问事件的上报
        LOCALEVENT = 15,//本地播放事件的上报
        RELATEDEVENT = 16,//相关事件的上报
        ADEVENT = 17,//广告事件
        TOPICOPEN = 18,//专题打开事件
        TOUCHMODE = 19,//打开或关闭体感模式事件
    }

    public enum MediaPos
    {
        LEFT = 0,
        MIDDLE = 1,
        RIGHT = 2,
    }

    /// <summary>
    /// Sent as the third field of an EVENTID (9) report, for example PLAYSKIP gives "event+9+3".
    /// </summary>
    public enum GuideEvent
    {
        FIRSTSKIP = 0,
        SECONDSKIP = 1,
        SECONDIKNOW = 2,
        PLAYSKIP = 3,
        PLAYENTER = 4,
        STOPSKIP = 5,
        STOPENTER = 6,
        ENTERSKIP = 7,
        ENTER = 8,
        AUTOSTOP = 9,
    }

    public enum AssistEvent
    {
        PLAY = 0,
        CHANGEVIDEOTYPE = 1,
        ENTERGUIDE = 2,
        JUMPGUIDE = 3,
        DONEGUIDE = 4,
    }

    public enum RelatedEvent
    {
        OPENMD = 0,
        PLAYMV = 1,
        CHANGETAG = 2,
    }


    /// <summary>
    /// Every report built in this file begins with this public, writable field, so assigning it
    /// changes the label on all later reports.
    /// </summary>
    public static string EVENTLABEL = "event";

    public static void reportOnEvent(GuideEvent eventId)
    {
        string mpInfo = string.Format("{0}+{1}+{2}", EVENTLABEL, (int)EventType.EVENTID, (int)eventId);
        CommuInterface.RecordLog(mpInfo);
    }

    public static void reportOnResetEvent()
    {
        // Produces just "event+14", with no further fields.
        string mpInfo = string.Format("{0}+{1}", EVENTLABEL, (int)EventType.RESETEVENT);
        CommuInterface.RecordLog(mpInfo);
    }

    public static void reportOnAssistEventWithParam(AssistEvent eventId, string param)
    {
        // param is inserted unchanged after the assist code. For example, PLAY with "abc" gives
        // "event+13+0+abc", and a null param leaves that field empty.
        string mpInfo = string.Format("{0}+{1}+{2}+{3}", EVENTLABEL, (int)EventType.ASSISTEVENT, (int)eventId, param);
        CommuInterface.RecordLog(mpInfo);
    }

    public static void reportOnRelatedEventWithParam(RelatedEvent eventId, string param)
    {
        string mpInfo = string.Format("{0}+{1}+{2}+{3}", EVENTLABEL, (int)EventType.RELATEDEVENT, (int)eventId, param);
        CommuInterface.RecordLog(mpInfo);
    }

    public static void reportOnADEventWithParam(string param)
    {
        string mpInfo = string.Format("{0}+{1}+{2}", EVENTLABEL, (int)EventType.ADEVENT, param);
        CommuInterface.RecordLog(mpInfo);
    }

    public static void reportOnLocalEventWithParam(string param)
    {
        string mpInfo = string.Format("{0}+{1}+{2}", EVENTLABEL, (int)EventType.LOCALEVENT, param);
        CommuInterface.RecordLog(mpInfo);
    }

    public static void reportImmPlay(string movieCode)
    {
        // Adds the current tab id and that tab's displayIndex ahead of the movie code, giving five
        // fields after code 10.
        string mpInfo = string.Format("{0}+{1}+{2}+{3}+{4}", EVENTLABEL, (int)EventType.IMMPLAY, GlobalMediaInfo.getInstance().CurrentTabId, GlobalMediaInfo.getInstance().GetTabInfo(GlobalMediaInfo.getInstance().CurrentTabId).displayIndex, movieCode);
        CommuInterface.RecordLog(mpInfo);
    }

    public static void reportSecondMenu(string secondMenu)
    {
        string mpInfo = string.Format("{0}+{1}+{2}+{3}", EVENTLABEL, (int)EventType.SECONDMENU, GlobalMediaInfo.getInstance().CurrentTabId, secondMenu);
        CommuInterface.RecordLog(mpInfo);
    }

    public static void reportSortMenu()
    {
        // The sort value is whatever GetSelectedSortMenu returns for the current tab at the time
        // of the report.
        string mpInfo = string.Format("{0}+{1}+{2}+{3}", EVENTLABEL, (int)EventType.SORTMENU, GlobalMediaInfo.getInstance().CurrentTabId, GlobalMediaInfo.getInstance().GetSelectedSortMenu(GlobalMediaInfo.getInstance().CurrentTabId));
        CommuInterface.RecordLog(mpInfo);
    }

    public static void reportTopicOpen(string topic)
    {
        string myInfo = string.Format("{0}+{1}+{2}+{3}", EVENTLABEL, (int)EventType.TOPICOPEN, GlobalMediaInfo.getInstance().CurrentTabId, topic);
        CommuInterface.RecordLog(myInfo);
    }

    public static void reportTouchMode(int mode)
    {
        string myInfo = string.Format("{0}+{1}+{2}", EVENTLABEL, (int)EventType.TOUCHMODE, mode);
        CommuInterface.RecordLog(myInfo);
    }

}



public class TabEventReporter
{
    public TabEventReporter()
    {

    }

    public static void changeTab(string preTab, string currentTab)
    {
        // For example, moving from tab "a" to "b" logs "event+1+a+b".
        string tabInfo = string.Format("{0}+{1}+{2}+{3}", EventReporter.EVENTLABEL, (int)EventReporter.EventType.TABCHANGE, preTab, currentTab);
        CommuInterface.RecordLog(tabInfo);
    }
}

public class LockEventReporter
{
    /// <summary>
    /// lockStart and lockType are shared between startLock and unLock. unLock reports the type and
    /// timing from the most recent startLock.
    /// </summary>
    public static int lockStart = 0;

    public static int lockType;

    public LockEventReporter()
    {

    }

    public static void startLock(int locktype)
    {
        lockType = locktype;
        // Environment.TickCount is milliseconds since system start in an int. The subtraction in
        // unLock gives elapsed milliseconds, for example 4500 - 1000 = 3500, and still comes out
        // right across a wraparound for spans under about 24.9 days.
        lockStart = System.Environment.TickCount;
        string lockInfo = string.Format("{0}+{1}+{2}", EventReporter.EVENTLABEL, (int)EventReporter.EventType.LOCKSTART, locktype);
        CommuInterface.RecordLog(lockInfo);
    }

    public static void unLock()
    {
        // If startLock was never called, lockStart is still 0, so the duration field is the raw
        // TickCount and the type is 0.
        string lockInfo = string.Format("{0}+{1}+{2}+{3}", EventReporter.EVENTLABEL, (int)EventReporter.EventType.LOCKEND, lockType, System.Environment.TickCount - lockStart);
        CommuInterface.RecordLog(lockInfo);
    }
}

public class MediaPageEventReporter
{
    /// <summary>
    /// tabCode and pageIdx are set by openPage and reused by changePlayRate, playMedia and
    /// closePage. Before any openPage they are empty and 0.
    /// </summary>
    public static string tabCode = string.Empty;

    public static int pageIdx;

    public static bool playFlag;

    public MediaPageEventReporter()
    {

    }

    public static void openPage(string tab, int idx)
    {
        // playFlag is cleared on every open, so closePage reports whether playMedia ran since the
        // last openPage.
        playFlag = false;
        tabCode = tab;
        pageIdx = idx;
        string pageInfo = string.Format("{0}+{1}+{2}+{3}", EventReporter.EVENTLABEL, (int)EventReporter.EventType.PAGEOPEN, tabCode, pageIdx);
        CommuInterface.RecordLog(pageInfo);
    }

    public static void changePlayRate(int preRate, int currentRate)
    {
        string changeRateInfo = string.Format("{0}+{1}+{2}+{3}+{4}+{5}", EventReporter.EVENTLABEL, (int)EventReporter.EventType.PAGECHANGEPLAYRATE, tabCode, pageIdx, preRate, currentRate);
        CommuInterface.RecordLog(changeRateInfo);
    }

    public static void playMedia(int currentRate)
    {
        playFlag = true;
        string playInfo = string.Format("{0}+{1}+{2}+{3}+{4}", EventReporter.EVENTLABEL, (int)EventReporter.EventType.PAGEPLAY, tabCode, pageIdx, currentRate);
        CommuInterface.RecordLog(playInfo);
    }

    public static void closePage()
    {
        // The bool is formatted as "True" or "False". For example, a played page 3 of tab "t" logs
        // "event+7+t+3+True".
        string closeInfo = string.Format("{0}+{1}+{2}+{3}+{4}", EventReporter.EVENTLABEL, (int)EventReporter.EventType.PAGECLOSE, tabCode, pageIdx, playFlag);
        CommuInterface.RecordLog(closeInfo);
    }
}
