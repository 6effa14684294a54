/**
*进入主页按钮
**/
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class EnterGuide : SelectedUtil
{
    [SerializeField]
    private Image backImg;

    Tweener alphaTw;

    /// <summary>
    /// Both colours share alpha 204 of 255, so hovering changes only the tint of backImg and not
    /// its opacity.
    /// </summary>
    Color32 newCol = new Color32(18, 190, 255, 204);
    Color32 oriCol = new Color32(0, 0, 0, 204);

    void Start()
    {
        Image img = transform.GetComponent<Image>();
        // Fades this image's alpha to 0 over 1.2 seconds, and a loop count of -1 repeats it
        // without end. beginFade and stopFade resume and pause this same tween.
        alphaTw = img.DOFade(0, 1.2f);
        alphaTw.SetLoops(-1);
    }

    void OnEnable()
    {
        beginFade();
    }

    /// <summary>
    /// Puts alpha back to 0.6 before resuming, so each pulse starts from the same visible level.
    /// </summary>
    void beginFade()
    {
        Image img = transform.GetComponent<Image>();
        Color col = img.color;
        col.a = 0.6f;
        img.color = col;
        alphaTw.Play();
    }

    /// <summary>
    /// Sets alpha to 0 and pauses the loop, hiding the pulsing image while it is targeted.
    /// </summary>
    void stopFade()
    {
        Image img = transform.GetComponent<Image>();
        Color col = img.color;
        col.a = 0f;
        img.color = col;
        alphaTw.Pause();
    }

    public void OnTarget()
    {
        backImg.color = newCol;
        stopFade();
        base.OnTarget();
    }

    public void OutTarget()
    {
        backImg.color = oriCol;
        beginFade();
        base.OutTarget();
    }

    public override void Todo()
    {
        GetReticle().fillAmount = 0;
        // The main scene load is requested first, then GuideEvent.ENTER is logged as "event+9+8".
        NormalLoader.LoadMainScence();
        EventReporter.reportOnEvent(EventReporter.GuideEvent.ENTER);
    }
}
