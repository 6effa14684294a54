/*
 * A gaze button that returns the current tab to its first page. It swaps hover and normal sprites
 * as it is targeted. When selected, it sets displayIndex to 1, has SelectMovieUIMgr rebuild the
 * tab, then resets its sprite and hides itself.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UIBackFirstPage : SelectedUtil
{
    SelectMovieUIMgr uiMgr;
    void Start()
    {
        // Needs a GameObject named UIMgr carrying SelectMovieUIMgr when Start runs.
        uiMgr = GameObject.Find("UIMgr").GetComponent<SelectMovieUIMgr>();
    }

    public void OnTarget()
    {
        GetComponent<Image>().overrideSprite = Resources.Load<Sprite>("Texture/NewMenu/page0_hover");
        base.OnTarget();
    }

    public void OutTarget()
    {
        GetComponent<Image>().overrideSprite = Resources.Load<Sprite>("Texture/NewMenu/page0_normal");
        base.OutTarget();
    }

    public override void Todo()
    {
        GetReticle().fillAmount = 0;

        TabInfo tabinfo = GlobalMediaInfo.getInstance().GetTabInfo(GlobalMediaInfo.getInstance().CurrentTabId);
        tabinfo.displayIndex = 1;
        uiMgr.initTab(tabinfo.tabId);

        GetComponent<Image>().overrideSprite = Resources.Load<Sprite>("Texture/NewMenu/page0_normal");

        gameObject.SetActive(false);
    }
}
