/*
 * Caches a MediaPlayerCtrl in a static field: Get finds it on the object named VideoManager on
 * first use, and UnLoad releases it and clears the cache.
 */
using UnityEngine;

public class VideoManagerGeter : MonoBehaviour {
    private static MediaPlayerCtrl mediaManger;

    /// <summary>
    /// 获取
    /// </summary>
    /// <returns></returns>
    public static MediaPlayerCtrl Get()
    {
        if (mediaManger == null)
        {
            mediaManger = GameObject.Find("VideoManager").GetComponent<MediaPlayerCtrl>();
        }

        return mediaManger;
    }

    /// <summary>
    /// 释放
    /// </summary>
    public static void UnLoad()
    {
        if (mediaManger != null)
        {
            mediaManger.UnLoad();
            // Clearing the cache makes the next Get search the scene again.
            mediaManger = null;
        }
    }
}
