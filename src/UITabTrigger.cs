using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System;
using System.Collections.Generic;
using System.Collections;

public class UITabTrigger : SelectedUtil
{   
    private string tabCode; 
    private SelectMovieUIMgr uiMgr;
    
    private void Start()
    {   
        this.selectedTime = 1.5f;
        String pcode = GlobalMediaInfo.getInstance().GetPCode(GlobalMediaInfo.getInstance().CurrentTabId);
        // An empty parent code means the current tab is itself top-level, so its own id is
        // compared instead.
        if (pcode == string.Empty)
        {
            pcode = GlobalMediaInfo.getInstance().CurrentTabId;
        }

        if (pcode == this.tabCode)
        {
            GlobalMediaInfo.getInstance().SetCurrentTabObj(this.gameObject);

            GameObject label = this.transform.Find("Label").gameObject;
            label.GetComponent<TextMeshProUGUI>().color = Constant.selectedTextColor;
            GameObject img = this.transform.Find("Image").gameObject;
            img.GetComponent<Image>().color = Constant.selectedTextColor;
            this.transform.GetComponent<Image>().color = Constant.selectedColor;
        }
        uiMgr = GameObject.Find("UIMgr").GetComponent<SelectMovieUIMgr>();
    }

    public void OnTarget()
    {
        if (OnTargetPrepare())
        {
            GameObject label = this.transform.Find("Label").gameObject;
            label.GetComponent<TextMeshProUGUI>().color = Constant.selectedTextColor;
            GameObject img = this.transform.Find("Image").gameObject;
            img.GetComponent<Image>().color = Constant.selectedTextColor;
            this.transform.GetComponent<Image>().color = Constant.selectingColor;
            
            base.OnTarget();
        }
    }

    public void OutTarget()
    {
        String pcode = GlobalMediaInfo.getInstance().GetPCode(GlobalMediaInfo.getInstance().CurrentTabId);
        // The highlight is kept only while this tab is the parent of the current tab.
        if (!pcode.Equals(tabCode))
        {
            GameObject label = this.transform.Find("Label").gameObject;
            label.GetComponent<TextMeshProUGUI>().color = Constant.normalTextColor;
            GameObject img = this.transform.Find("Image").gameObject;
            img.GetComponent<Image>().color = Constant.normalTextColor;
            this.transform.GetComponent<Image>().color = Constant.normalColor;
        }
        base.OutTarget();
    }

    public override void Todo()
    {
        // The TabRawImage object is shown only for the HOTCAST tab and hidden for every other tab.
        if (this.tabCode == SystemConfig.HOTCAST)
        {
            GameObject.Find("MainCanvas").transform.Find("Main").Find("TabRawImage").gameObject.SetActive(true);
        }
        else
        {
            GameObject.Find("MainCanvas").transform.Find("Main").Find("TabRawImage").gameObject.SetActive(false);
        }

        GameObject.Find("MainCanvas").transform.Find("Main").Find("CopyRight").GetComponent<TextMeshProUGUI>().text = GlobalMediaInfo.getInstance().getTabCopyright(this.tabCode);

        // A tab with a totalCount of zero or below cannot be shown offline, so the switch stops
        // here and the current tab stays as it was.
        if (GlobalMediaInfo.getInstance().GetTabInfo(tabCode).totalCount <= 0 && Application.internetReachability == NetworkReachability.NotReachable)
        {
            AlertTips.netBrokenTips();
            return;
        }

        // Both sub-menu lists are read while CurrentTabId still names the tab being left.
        String curPcode = GlobalMediaInfo.getInstance().GetPCode(GlobalMediaInfo.getInstance().CurrentTabId);
        List<TabCodeInfo> curSubMenu = GlobalMediaInfo.getInstance().GetSecondMenu(curPcode);
        List<TabCodeInfo> changingSubMenu = GlobalMediaInfo.getInstance().GetSecondMenu(tabCode);
        RectTransform tabPanel = this.transform.parent.GetComponent<RectTransform>();
        Vector3 panelPos = tabPanel.localPosition;
        // The tab panel shifts left by MenuPosDiff when going from a tab without sub-menus to
        // one with them, and back right in the reverse case; no shift when both match.
        if (null == curSubMenu && null != changingSubMenu)
        {
            panelPos.x -= SystemConfig.MenuPosDiff;
            tabPanel.localPosition = panelPos;
        }
        else if(null != curSubMenu && null == changingSubMenu)
        {
            panelPos.x += SystemConfig.MenuPosDiff;
            tabPanel.localPosition = panelPos;
        }

        // The old id is read here, before the new page is shown, so the report names the tab being
        // left.
        String oldTabCode = GlobalMediaInfo.getInstance().CurrentTabId;
        TabEventReporter.changeTab(oldTabCode, this.tabCode);

        GameObject curTabObj = GlobalMediaInfo.getInstance().GetCurrentTabObj();
        if (null != curTabObj)
        {
            GameObject label = curTabObj.transform.Find("Label").gameObject;
            label.GetComponent<TextMeshProUGUI>().color = Constant.normalTextColor;
            GameObject img = curTabObj.transform.Find("Image").gameObject;
            img.GetComponent<Image>().color = Constant.normalTextColor;
            curTabObj.transform.GetComponent<Image>().color = Constant.normalColor;
        }
        GlobalMediaInfo.getInstance().SetCurrentTabObj(this.gameObject);
            
        this.transform.GetComponent<Image>().color = Constant.selectedColor;

        // The page shown is this tab's selected second menu, so coming back to a tab shows the
        // sub-tab last committed under it.
        uiMgr.showPage(GlobalMediaInfo.getInstance().GetSelectedSecondMenu(this.tabCode));       
    }

    public override bool OnTargetPrepare()
    {
        String pcode = GlobalMediaInfo.getInstance().GetPCode(GlobalMediaInfo.getInstance().CurrentTabId);
        // Hover handling is blocked for the tab that is already the parent of the current tab.
        if (pcode.Equals(this.tabCode))
        {
            return false;
        }

        return true;
    }

    public string TabCode
    {
        set { this.tabCode = value; }
    }

    public void LoadIcon(string iconURL)
    {   
        // The BDBFCode tab uses a sprite bundled under Resources and ignores iconURL.
        if (this.tabCode == SystemConfig.BDBFCode)
        {
            this.transform.Find("Image").GetComponent<Image>().overrideSprite = Resources.Load<Sprite>("Texture/NewMenu/localIcon");
        }
        else
        {
            StartCoroutine(loadTabIcon(iconURL));
        }
    }

    IEnumerator loadTabIcon(string iconURL)
    {   
        String filePath = ImageLoader.getInstance().GetImageFilePath(iconURL);
        WWW www = new WWW(filePath);
        yield return www;

        // On an error the icon keeps its existing sprite; the request is disposed in both cases.
        if (string.IsNullOrEmpty(www.error))
        {   
            Texture2D tx = www.texture;
            Rect rec = new Rect(0, 0, tx.width, tx.height);
            // The sprite covers the whole texture, pivots at its center and uses 100 pixels per
            // unit.
            this.transform.Find("Image").GetComponent<Image>().overrideSprite = Sprite.Create(tx, rec, new Vector2(0.5f, 0.5f), 100f);
        }
        www.Dispose();
    }
}
