/*
 * A gaze-selected exit button that works only on the TJ tab (SystemConfig.TJCode). Selecting it
 * dims the main panel and starts the confirm panel's quit countdown.
 */
using UnityEngine;

public class QuitApp : SelectedUtil
{
    [SerializeField]
    Transform mainTransform;

    [SerializeField]
    Transform quitAppTransform;

    public QuitApp(){}

    public void OnTarget()
    {
        // When OnTargetPrepare refuses, the hover sprite and base gaze handling are skipped.
        // OutTarget still restores the normal sprite.
        if (OnTargetPrepare())
        {
            GetComponent<UnityEngine.UI.Image>().overrideSprite = Resources.Load<Sprite>("Texture/NewMenu/exit_hover");
            base.OnTarget();
        }
    }

    public void OutTarget()
    {
        GetComponent<UnityEngine.UI.Image>().overrideSprite = Resources.Load<Sprite>("Texture/NewMenu/exit_normal");
        base.OutTarget();
    }

    /// <summary>
    /// Refuses targeting while the confirm panel is already showing on the TJ tab, so gazing here
    /// cannot restart the countdown.
    /// </summary>
    public override bool OnTargetPrepare()
    {
        bool allowed = true;
        if (GlobalMediaInfo.getInstance().CurrentTabId == SystemConfig.TJCode && quitAppTransform.gameObject.activeSelf)
        {
            allowed = false;
        }

        return allowed;
    }

    override public void Todo()
    {
        if (GlobalMediaInfo.getInstance().CurrentTabId == SystemConfig.TJCode)
        {
            mainTransform.GetComponent<CanvasGroup>().alpha = 0.4f;
            quitAppTransform.gameObject.SetActive(true);
            quitAppTransform.GetComponent<QuitAppConfirm>().beginQuitApp(QuitAppConfirm.QuitType.Quit);
        }
    }
}
