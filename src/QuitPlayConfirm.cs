/*
 * Countdown dialog shown before quitting. beginQuitApp starts a coroutine that ticks once per
 * second and shows the remaining seconds; when the count reaches zero, it hides the dialog and
 * calls CommuInterface.openVIP. Looking at the cancel button pauses the count. Completing the gaze
 * on it hides the dialog, which ends the countdown.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;

public class QuitPlayConfirm : SelectedUtil
{
    [SerializeField] private TextMeshProUGUI tipLabel;
    [SerializeField] private Image btnSprite;
    /// <summary>
    /// True while gaze rests on the cancel button; the countdown holds its value during that time.
    /// </summary>
    private bool inCancel;

    private int quitDelta = 5;//退出等待

    /// <summary>
    /// Cleared by a cancel or when the count finishes; the coroutine only reschedules itself while
    /// this is true.
    /// </summary>
    private bool beginQuit = true;

    void OnEnable()
    {
        // In the playback scene the dialog is moved to y and z of -85 and given an x rotation of
        // -45 degrees.
        if (SceneManager.GetActiveScene().name == "360MoviePlay")
        {
            RectTransform rectTransform = GetComponent<RectTransform>();

            Vector3 newPos = rectTransform.anchoredPosition3D;
            newPos.y = -85f;
            newPos.z = -85f;
            GetComponent<RectTransform>().anchoredPosition3D = newPos;

            Quaternion newRot = rectTransform.localRotation;
            Vector3 euler = newRot.eulerAngles;
            euler.x = -45f;
            newRot.eulerAngles = euler;

            rectTransform.localRotation = newRot;
        }
    }

    public void beginQuitApp()
    {
        beginQuit = true;
        quitDelta = 5;
        inCancel = false;
        StartCoroutine(quitApp());
    }

    /// <summary>
    /// Each run shows the count, waits one second, then starts a new run of itself instead of
    /// looping. Starting from 5, it takes five unpaused ticks to reach 0.
    /// </summary>
    private IEnumerator quitApp()
    {

        string tip = string.Format("正在退出APP, 请摘下头盔 ({0}s)", quitDelta);

        tip = string.Format("正在退出VR界面, 请摘下头盔 ({0}s)", quitDelta);
        tipLabel.text = tip;
        yield return new WaitForSeconds(1.0f);
        if (!inCancel)
        {
            quitDelta--;
        }

        // This check runs even while paused, but quitDelta can only reach zero through a
        // decrement.
        if (quitDelta <= 0)
        {
            GetReticle().fillAmount = 0;
            beginQuit = false;
            gameObject.SetActive(false);
            CommuInterface.openVIP();
        }
        else if (beginQuit)
        {
            StartCoroutine(quitApp());
        }

    }

    public void OnTarget()
    {
        inCancel = true;
        btnSprite.overrideSprite = (Sprite)Resources.Load("Texture/NewMenu/btn_cancel_hover", typeof(Sprite));
        base.OnTarget();
    }

    public void OutTarget()
    {
        inCancel = false;
        btnSprite.overrideSprite = (Sprite)Resources.Load("Texture/NewMenu/btn_cancel_normal", typeof(Sprite));
        base.OutTarget();
    }

    /// <summary>
    /// Cancel path. Deactivating the object also stops any coroutine running on it, so the
    /// countdown ends.
    /// </summary>
    public override void Todo()
    {
        GetReticle().fillAmount = 0;
        btnSprite.overrideSprite = (Sprite)Resources.Load("Texture/NewMenu/btn_cancel_normal", typeof(Sprite));
        beginQuit = false;
        gameObject.SetActive(false);
    }
}
