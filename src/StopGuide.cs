/**
*暂停引导页
**/
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using DG.Tweening;

/// <summary>
/// The pause step of the guide. It stops the video and shows the enter button, either when gazed at
/// or after 60 seconds.
/// </summary>
public class StopGuide : SelectedUtil
{
    [SerializeField]
    GameObject background2;
    [SerializeField]
    Image stop;
    [SerializeField]
    GameObject stopTip;
    [SerializeField]
    GameObject enterBtn;
    [SerializeField]
    GameObject enterTip;

    Tweener alphaTw;


    void Start()
    {
        Image img = transform.GetComponent<Image>();
        alphaTw = img.DOFade(0, 1.2f);
        alphaTw.SetLoops(-1);
    }

    public void OnTarget()
    {
        stopFade();

        stop.overrideSprite = Resources.Load<Sprite>("Texture/PlayGuide/post_stop_hover");
        base.OnTarget();
    }

    public void OutTarget()
    {
        beginFade();
        stop.overrideSprite = Resources.Load<Sprite>("Texture/PlayGuide/post_stop_normal");
        base.OutTarget();
    }

    public override void Todo()
    {
        GetReticle().fillAmount = 0;
        // Shows the second background and the enter button with its tip, and hides this button and
        // its tip. It then stops the video, logs STOPENTER as "event+9+6" and sets State to ENTER.
        background2.SetActive(true);
        gameObject.SetActive(false);
        stopTip.SetActive(false);
        enterBtn.SetActive(true);
        enterTip.SetActive(true);

        VideoManagerGeter.Get().Stop();
        EventReporter.reportOnEvent(EventReporter.GuideEvent.STOPENTER);
        PlayGuide.State = PlayGuide.GUIDESTATE.ENTER;
    }

    void OnEnable()
    {
        beginFade();
        StartCoroutine(autoStop());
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

    IEnumerator autoStop()
    {
        yield return new WaitForSeconds(60f);
        EventReporter.reportOnEvent(EventReporter.GuideEvent.AUTOSTOP);
        Todo();
    }
}
