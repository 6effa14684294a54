/**
*清晰度切换的上报类
**/

using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class BitRateChangeEventReporter
{
    public BitRateChangeEventReporter()
    {

    }

    /// <summary>
    /// Writes one log line of plus-joined fields: the shared label, code 8 (PLAYERCHANGEPLAYRATE),
    /// the video type, then the old and new rate. For example, type "X" with rates 1 and 2 gives
    /// "event+8+X+1+2".
    /// </summary>
    public static void changeBitRate(string videoType, int preBitRate, int currentBitRate)
    {
        string myInfo = string.Format("{0}+{1}+{2}+{3}+{4}", EventReporter.EVENTLABEL, (int)EventReporter.EventType.PLAYERCHANGEPLAYRATE, videoType, preBitRate, currentBitRate);
        CommuInterface.RecordLog(myInfo);
    }
}
