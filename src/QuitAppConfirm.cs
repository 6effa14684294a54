/*
 * A confirm panel that counts down from five seconds and then quits, opens the VIP page or opens
 * an ad. Gazing at its cancel button pauses the count, and selecting that button closes the panel.
 * beginQuitApp resets all state and starts the countdown coroutine, which reschedules itself once
 * per second.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class QuitAppConfirm : SelectedUtil
{
    public enum QuitType  
    { 
        Quit,     //直接退出
        OpenVIP,  //购买VIP
        OpenAD,   //打开活动
    };

    [SerializeField]
    TextMeshProUGUI tipLabel;

    [SerializeField]
    Image btnSprite;

    Color normalColor = new Color32(69, 69, 69, 255);
    Color selectedColor = new Color32(30, 190, 255, 255);

    private QuitType quitType;
    bool inCancel = false;
    private string adURL = string.Empty;
    private string adType = string.Empty;
    /// <summary>
    /// Seconds left. It is shown in the tip and reaches 0 after five unpaused ticks.
    /// </summary>
    private int quitDelta = 5;
    /// <summary>
    /// Cleared when the panel closes, so a running countdown stops rescheduling itself.
    /// </summary>
    private bool beginQuit = true;

    public QuitAppConfirm(){}

    public void beginQuitApp(QuitType type, string url = "", string opentype = "")
    {
        beginQuit = true;
        quitType = type;
        adType = opentype;
        adURL = url;
        quitDelta = 5;
        inCancel = false;
        StartCoroutine(quitApp());
    }

    private System.Collections.IEnumerator quitApp()
    {
        string tip = string.Format("正在退出APP, 请摘下头盔 ({0}s)", quitDelta);
        tip = string.Format("正在退出VR界面, 请摘下头盔 ({0}s)", quitDelta);
        // Only OpenAD uses its own text. Quit and OpenVIP both show the VR exit message.
        if (quitType == QuitType.OpenAD)
        {
            tip = string.Format("马上进入活动, 请摘下头盔 ({0}s)", quitDelta);
        }
        tipLabel.text = tip;
        yield return new WaitForSeconds(1.0f);
        // While the cancel button is gazed at, the tick still waits but does not count down, which
        // pauses the countdown.
        if (!inCancel)
        {
            quitDelta--;
        }

        if (quitDelta <= 0)
        {
            //退出后，将reticle重置为0
            GetReticle().fillAmount = 0;
            beginQuit = false;
            // Deactivating the panel also stops its coroutines, because Unity halts coroutines on
            // an inactive GameObject.
            gameObject.SetActive(false);
            Transform main = GameObject.Find("MainCanvas").transform.FindChild("Main");
            main.GetComponent<CanvasGroup>().alpha = 1.0f;

            if (quitType == QuitType.Quit)
            {
                QuitUtil.QuitApp();
            }
            else if (quitType == QuitType.OpenVIP)
            {
                CommuInterface.openVIP();
            }
            else if (adType.Contains("inside_open"))
            {
                CommuInterface.openAD(adURL);
            }
            else
            {
                Application.OpenURL(adURL);
            }
        }
        else
        {
            if (beginQuit)
            {
                StartCoroutine(quitApp());
            }
        }
    }

    public void OnTarget()
    {
        inCancel = true;

        btnSprite.overrideSprite = Resources.Load<Sprite>("Texture/NewMenu/btn_cancel_hover");
        base.OnTarget();
    }

    public void OutTarget()
    {
        inCancel = false;

        btnSprite.overrideSprite = Resources.Load<Sprite>("Texture/NewMenu/btn_cancel_normal");
        base.OutTarget();
    }

    /// <summary>
    /// Cancel: closes the panel without any action, resets the reticle and sprite, and restores the
    /// main panel's full opacity.
    /// </summary>
    override public void Todo()
    {
        //退出后，将reticle重置为0
        GetReticle().fillAmount = 0;
        btnSprite.overrideSprite = Resources.Load<Sprite>("Texture/NewMenu/btn_cancel_normal");
        beginQuit = false;
        gameObject.SetActive(false);
        Transform main = GameObject.Find("MainCanvas").transform.FindChild("Main");
        main.GetComponent<CanvasGroup>().alpha = 1.0f;
    }
}
