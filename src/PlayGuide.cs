/**
*播放引导页
**/
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PlayGuide : SelectedUtil
{
    public enum GUIDESTATE
    {
        PLAY = 0,
        STOP = 1,
        ENTER = 2,
    }

    /// <summary>
    /// State is shared with SkipButton and StopGuide. It is PLAY until this button fires, STOP
    /// after it, and ENTER after StopGuide fires. As a static field it keeps its value while the
    /// process runs.
    /// </summary>
    public static GUIDESTATE State = GUIDESTATE.PLAY;
    [SerializeField]
    GameObject background;
    [SerializeField]
    GameObject background2;
    [SerializeField]
    Image play;
    [SerializeField]
    GameObject playTip;
    [SerializeField]
    GameObject stopBtn;
    [SerializeField]
    GameObject stopTip;

    Tweener alphaTw;

    void Start()
    {
        Image img = transform.GetComponent<Image>();
        // Fades this image's alpha to 0 over 1.2 seconds and loops it without end. OnTarget pauses
        // the loop and OutTarget resumes it.
        alphaTw = img.DOFade(0, 1.2f);
        alphaTw.SetLoops(-1);
    }

    public void OnTarget()
    {
        stopFade();
        play.overrideSprite = Resources.Load<Sprite>("Texture/PlayGuide/post_play_hover");
        base.OnTarget();
    }

    public void OutTarget()
    {
        beginFade();
        play.overrideSprite = Resources.Load<Sprite>("Texture/PlayGuide/post_play_normal");
        base.OutTarget();
    }

    public override void Todo()
    {
        // Hides both backgrounds, this button and its tip, then shows the stop button and tip.
        // Activating the stop button enables StopGuide, which starts its pulse and its 60-second
        // timer.
        GetReticle().fillAmount = 0;
        background.SetActive(false);
        background2.SetActive(false);
        gameObject.SetActive(false);
        playTip.SetActive(false);
        stopBtn.SetActive(true);
        stopTip.SetActive(true);

        VideoManagerGeter.Get().Play();
        // The video starts, its volume is set to 7.5, PLAYENTER is logged as "event+9+4", and
        // State moves to STOP.
        VideoManagerGeter.Get().SetVolume(7.5f);
        EventReporter.reportOnEvent(EventReporter.GuideEvent.PLAYENTER);
        State = GUIDESTATE.STOP;
    }

    void OnEnable()
    {
        beginFade();
    }

    void beginFade()
    {
        Image img = transform.GetComponent<Image>();
        Color col = img.color;
        col.a = 0.6f;
        img.color = col;
        alphaTw.Play();
    }

    void stopFade()
    {
        Image img = transform.GetComponent<Image>();
        Color col = img.color;
        col.a = 0f;
        img.color = col;
        alphaTw.Pause();
    }
}
