/**
 * 清晰度的按钮类
 **/
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using TMPro;


public class BitRateItem : SelectedUtil
{

    [SerializeField]
    MediaInfoInit info;


    //是哪一个edition
    public int itemIndex;

    void Start()
    {
        // Replaces the inherited selectedTime with 0.5 once, when the item starts.
        selectedTime = 0.5f;
    }


    public void OnTarget()
    {
        // OnTargetPrepare returns false for the item that is already selected, so hovering it
        // changes no sprite or color and skips base.OnTarget.
        if (OnTargetPrepare())
        {
            gameObject.GetComponent<Image>().overrideSprite = Resources.Load<Sprite>("Texture/NewMedia/bg_hover");
            transform.FindChild("TextMeshPro Text").GetComponent<TextMeshProUGUI>().color = Constant.selectedTextColor;
            base.OnTarget();
        }

    }

    public void OutTarget()
    {
        // The selected item keeps its chosen sprite and highlighted text when the pointer leaves.
        // Only the other items fall back to the normal look.
        if (CurrentMovie.getInstance().SelectedIndex != itemIndex)
        {
            gameObject.GetComponent<Image>().overrideSprite = Resources.Load<Sprite>("Texture/NewMedia/bg_normal");
            transform.FindChild("TextMeshPro Text").GetComponent<TextMeshProUGUI>().color = Constant.normalTextColor;
        }

        base.OutTarget();
    }

    public override bool OnTargetPrepare()
    {
        if (CurrentMovie.getInstance().SelectedIndex == itemIndex)
        {
            return false;
        }
        return true;
    }

    public override void Todo()
    {
        GetReticle().fillAmount = 0;
        // The rate is read before SelectedIndex is reassigned, so the report at the end pairs the
        // rate from before the switch with the one after it.
        int lastRate = CurrentMovie.getInstance().getPlayRate();
        info.changeSelectedSprite();
        gameObject.GetComponent<Image>().overrideSprite = Resources.Load<Sprite>("Texture/NewMedia/bg_chosen");
        CurrentMovie.getInstance().SelectedIndex = itemIndex;
        CurrentMovie.getInstance().recordGlobalPlayRate();

        // The preload uses the URL and rate read after SelectedIndex and the global rate were
        // updated. It runs only while MediaPageLoader.couldPreload is set.
        if (MediaPageLoader.couldPreload)
        {
            string url = CurrentMovie.getInstance().getPlayURL();
            CommuInterface.preLoad(url, false, CurrentMovie.getInstance().getPlayRate());
        }
        MediaPageEventReporter.changePlayRate(lastRate, CurrentMovie.getInstance().getPlayRate());
    }

}
