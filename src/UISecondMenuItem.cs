/*
 * Handles one second-level menu entry. Hovering highlights it and may prefetch page 1 of its tab,
 * and completing the selection commits it, shows its page and reports the event.
 * UISecondMenuManager assigns tabCode and menuIndex and tracks the committed index, and
 * OnTargetPrepare blocks hover handling for the entry that is already current.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System;

public class UISecondMenuItem : SelectedUtil
{
    private int menuIndex;
    private SelectMovieUIMgr uiMgr;
    private LoadMovieData loadMovie;

    private string tabCode = "VR_3DZQ";

    private void Start()
    {
        this.selectedTime = 1.5f;
        // Both components are looked up on the object named UIMgr, so that object must exist when
        // Start runs.
        uiMgr = GameObject.Find("UIMgr").GetComponent<SelectMovieUIMgr>();
        loadMovie = GameObject.Find("UIMgr").GetComponent<LoadMovieData>();
    }

    public void OnTarget()
    {
        if (OnTargetPrepare())
        {
            base.OnTarget();
            this.transform.GetComponent<Image>().color = Constant.selectingColor;
            this.transform.FindChild("TextMeshPro Text").GetComponent<TextMeshProUGUI>().color = Constant.selectedTextColor;

            TabInfo tab = GlobalMediaInfo.getInstance().GetTabInfo(tabCode);
            // A negative totalCount is treated as not yet loaded. Tabs whose parent code is the
            // assist code are skipped because VRAssistLoader fills those.
            if (tab.totalCount < 0 && GlobalMediaInfo.getInstance().GetPCode(tabCode) != GlobalVRAssist.getInstance().AssistCode)
            {
                loadMovie.StartLoadTabData(tabCode, GlobalMediaInfo.getInstance().GetSelectedSortMenu(tabCode), 1);
            }
        }
    }

    public void OutTarget()
    {
        if (!GlobalMediaInfo.getInstance().CurrentTabId.Equals(tabCode))
        {
            this.transform.GetComponent<Image>().color = Constant.normalColor;
            this.transform.FindChild("TextMeshPro Text").GetComponent<TextMeshProUGUI>().color = Constant.normalTextColor;
        }
        base.OutTarget();
    }
    
    public override void Todo()
    {
        this.GetReticle().fillAmount = 0;
        this.transform.GetComponent<Image>().color = Constant.selectedColor;

        UISecondMenuManager secondMenu = this.transform.parent.GetComponent<UISecondMenuManager>();
        // The manager resets whatever index it holds, so this call must come before the new index
        // is stored, or the previous entry keeps its highlight.
        secondMenu.changeImageColor();
        secondMenu.MenuItemIndex = menuIndex;

        GlobalMediaInfo.getInstance().SetSelectedSecondMenu(GlobalMediaInfo.getInstance().GetPCode(tabCode), tabCode);
        uiMgr.showPage(tabCode);

        EventReporter.reportSecondMenu(tabCode);
    }

    public override bool OnTargetPrepare()
    {
        string currentTabId = GlobalMediaInfo.getInstance().CurrentTabId;
        if (currentTabId.Equals(this.tabCode))
        {
            return false;
        }

        return true;
    }

    public string TabCode
    {
        set { this.tabCode = value; }
    }

    public int MenuIndex
    {
        set { this.menuIndex = value; }
    }
}
