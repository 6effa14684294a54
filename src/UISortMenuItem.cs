/*
 * Handles one sort option under the current channel. Hovering writes this sort key into the global
 * selected sort as a preview and may start loading page 1 of the selected second-menu tab with
 * that key. Leaving restores the committed option's key from UISortMenuManager, unless this option
 * is the committed one. Completing the selection commits the index in the manager and shows the
 * selected second-menu tab's page.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System;

public class UISortMenuItem : SelectedUtil
{
    private int menuIndex;
    private SelectMovieUIMgr uiMgr;
    private LoadMovieData loadMovie;

    private string channelCode = "VR_3DZQ";
    private string sortKey = string.Empty;

    private void Start()
    {
        this.selectedTime = 1.5f;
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


            // Storing the key here also makes OnTargetPrepare return false for this option until
            // OutTarget restores the committed key.
            GlobalMediaInfo.getInstance().SetSelectedSortMenu(this.channelCode, this.sortKey);

            String secMenuTabCode = GlobalMediaInfo.getInstance().GetSelectedSecondMenu(this.channelCode);
            TabInfo tab = GlobalMediaInfo.getInstance().GetTabInfo(secMenuTabCode);
            if (tab.totalCount < 0)
            {
                loadMovie.StartLoadTabData(secMenuTabCode, this.sortKey, 1);
            }
        }
    }
    public void OutTarget()
    {   
        UISortMenuManager sortMenu = this.transform.parent.GetComponent<UISortMenuManager>();
        // Comparing indexes rather than keys lets the committed option keep both its highlight and
        // its key in the global state.
        if (sortMenu.MenuItemIndex != this.menuIndex)
        {
            this.transform.GetComponent<Image>().color = Constant.normalColor;
            this.transform.FindChild("TextMeshPro Text").GetComponent<TextMeshProUGUI>().color = Constant.normalTextColor;
            GlobalMediaInfo.getInstance().SetSelectedSortMenu(this.channelCode, sortMenu.GetSortKey());
        }
        base.OutTarget();
    }
    public override void Todo()
    {
        this.GetReticle().fillAmount = 0;
        this.transform.GetComponent<Image>().color = Constant.selectedColor;

        UISortMenuManager sortMenu = this.transform.parent.GetComponent<UISortMenuManager>();
        // changeImageColor clears the previously committed index, so it must run before
        // MenuItemIndex is overwritten.
        sortMenu.changeImageColor();
        sortMenu.MenuItemIndex = menuIndex;

        uiMgr.showPage(GlobalMediaInfo.getInstance().GetSelectedSecondMenu(this.channelCode));
        EventReporter.reportSortMenu();
    }

    public override bool OnTargetPrepare()
    {
        String selectedKey = GlobalMediaInfo.getInstance().GetSelectedSortMenu(this.channelCode);
        if (selectedKey.Equals(this.sortKey))
        {   
            return false;
        }

        return true;
    }

    public string ChannelCode
    {
        set { this.channelCode = value; }
    }

    public int MenuIndex
    {
        set { this.menuIndex = value; }
    }

    public string SortKey
    {
        get { return this.sortKey; }
        set { this.sortKey = value; }
    }
}
