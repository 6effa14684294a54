using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class VideoTypeTrigger : SelectedUtil
{
    /// <summary>
    /// At -1 no type is assigned, so OnTarget ignores the gaze.
    /// </summary>
    public int index = -1;


    // Start is called before the first frame update
    void Start()
    {
        selectedTime = 1.5f;
    }

    public void OnTarget()
    {
        if(index != -1)
        {
            // The button for the type already playing gets no highlight and no base OnTarget call,
            // so it cannot be chosen again.
            if (SystemConfig.getVideoTypeByIndex(index) != CurrentMovie.getInstance().CurrentMv.type)
            {
                GameObject text = transform.Find("TextMeshPro Text").gameObject;
                Color textColor = text.GetComponent<TextMeshProUGUI>().color;
                textColor.a = 1;
                text.GetComponent<TextMeshProUGUI>().color = textColor;
                transform.GetComponent<Image>().overrideSprite = Resources.Load<Sprite>("Texture/NewPlay/qxd/bg_hover");
                base.OnTarget();
            }
        }
        
    }
    public void OutTarget()
    {
        if(SystemConfig.getVideoTypeByIndex(index) != CurrentMovie.getInstance().CurrentMv.type)
        {
            GameObject text = transform.Find("TextMeshPro Text").gameObject;
            Color textColor = text.GetComponent<TextMeshProUGUI>().color;
            textColor.a = 0.6f;
            text.GetComponent<TextMeshProUGUI>().color = textColor;
            transform.GetComponent<Image>().overrideSprite = Resources.Load<Sprite>("Texture/NewPlay/qxd/bg_normal");
        }
        // Unlike OnTarget, the base call runs whether or not this is the current type.
        base.OutTarget();
    }

    public override void Todo()
    {
        
        GetReticle().fillAmount = 0;

        VideoTypePanelInit parent = transform.parent.GetComponent<VideoTypePanelInit>();
        // The previous choice is reset before SetSelectedIndex replaces it, while getPreTransform
        // still returns the old button.
        GameObject text = parent.getPreTransform().Find("TextMeshPro Text").gameObject;
        Color textColor = text.GetComponent<TextMeshProUGUI>().color;
        textColor.a = 0.6f;
        text.GetComponent<TextMeshProUGUI>().color = textColor;
        parent.getPreTransform().GetComponent<Image>().overrideSprite = Resources.Load<Sprite>("Texture/NewPlay/qxd/bg_normal");

        parent.SetSelectedIndex(index);
        transform.GetComponent<Image>().overrideSprite = Resources.Load<Sprite>("Texture/NewPlay/qxd/bg_chosen");

        // Gives "oldType+newType", so it must be built before resetVideoType overwrites the
        // current type.
        string action = string.Format("{0}+{1}", CurrentMovie.getInstance().CurrentMv.type, SystemConfig.getVideoTypeByIndex(index));
        EventReporter.reportOnAssistEventWithParam(EventReporter.AssistEvent.CHANGEVIDEOTYPE, action);

        CurrentMovie.getInstance().resetVideoType(SystemConfig.getVideoTypeByIndex(index));
        if(CurrentMovie.getInstance().IsRealLocalMv())
        {
            TabInfo tabInfo = GlobalMediaInfo.getInstance().GetTabInfo(GlobalMediaInfo.getInstance().CurrentTabId);
            JsonUtils.SerializeMediaInfo(GlobalMediaInfo.getInstance().CurrentTabId, tabInfo);
        }
        VideoManagerGeter.UnLoad();
        // The scene is looked up from the type that was just set.
        string s = SystemConfig.getScene(CurrentMovie.getInstance().CurrentMv.type);
        SceneManager.LoadScene(s);
    }
    
}
