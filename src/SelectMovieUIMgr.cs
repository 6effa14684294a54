/*
 * Drives the cinema tab pages. loadPage picks one of three frames: TJ for SystemConfig.TJCode,
 * vertical for the STPage template, and horizontal otherwise. It toggles the surrounding menus and
 * fills the item slots from the tab's TabInfo. Paging uses a 1-based displayIndex, bounded by
 * totalPage. While a tab's data is incomplete, reloadPage polls and calls loadPage again.
 * GlobalMediaInfo.CurrentTabId is shared state: the menu helpers and the poll read it.
 * currentFrame, set by loadPage, tells the paging methods which slots to fill.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using System;

/// <summary>
/// 
/// PageActualMgr.cs
/// 影院前台逻辑管理类
/// 包括tab页面的加载
/// 影片的加载
/// 左右切换页面逻辑控制
/// 
/// 
/// </summary>
/// 
public class SelectMovieUIMgr : MonoBehaviour 
{
    public Transform tjPageFrame;
    public Transform horizPageFrame;
    public Transform verticalPageFrame;
    /// <summary>
    /// Set only in loadPage. toolbar_forward and toolbar_backward fill this frame, so they rely on
    /// a page having been loaded first.
    /// </summary>
    private Transform currentFrame;
    public GameObject pageBar;
    public Transform tabPanel;

    public Transform quitObj;
    public Transform backMainObj;

    public GameObject secondMenu;
    public GameObject sortMenu;
    public GameObject localMenu;
    public GameObject vrAssist;
    public GameObject vrDevice;
    public GameObject tabDescription;
    public GameObject vrUtil;

    /// <summary>
    /// False from Start until the first loadPage.
    /// </summary>
    public bool pageInited = false;
	
    /// <summary>
    /// Hides every slot in all three frames, so nothing shows before a page is loaded.
    /// </summary>
    void Start()
    {
        pageInited = false;
        List<UIItem> items = tjPageFrame.GetComponent<UIPage>().getItems();
        foreach (UIItem item in items)
        {
            item.gameObject.SetActive(false);
        }
        items = horizPageFrame.GetComponent<UIPage>().getItems();
        foreach (UIItem item in items)
        {
            item.gameObject.SetActive(false);
        }
        items = verticalPageFrame.GetComponent<UIPage>().getItems();
        foreach (UIItem item in items)
        {
            item.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Reloads only when the given category is the tab on screen, so data arriving for another tab
    /// does not replace the view.
    /// </summary>
    public void initTab(string categoryCode)
    {
        string tabId = GlobalMediaInfo.getInstance().CurrentTabId;
        if (tabId.Equals(categoryCode))
        {
            TabInfo newTabInfo = GlobalMediaInfo.getInstance().GetTabInfo(tabId);
            loadPage(newTabInfo);
        }
    }

    public void showPage(string tabId)
    {
        // Set first, because the menu helpers and reloadPage read CurrentTabId instead of the tab
        // passed in.
        GlobalMediaInfo.getInstance().CurrentTabId = tabId;
        TabInfo newTabInfo = GlobalMediaInfo.getInstance().GetTabInfo(tabId);
        loadPage(newTabInfo);
    }

    public void showTopic(string topic)
    {
        GlobalMediaInfo.getInstance().CurrentTabId = topic;
        TabInfo newTabInfo = GlobalMediaInfo.getInstance().GetTabInfo(topic);
        loadPage(newTabInfo);
    }

    public void loadPage(TabInfo currentTabInfo)
    {
        pageInited = true;
        GameObject mainObj = GameObject.Find("MainCanvas").transform.Find("Main").gameObject;
        Transform copyRight = mainObj.transform.Find("CopyRight");
        copyRight.GetComponent<TMPro.TextMeshProUGUI>().text = GlobalMediaInfo.getInstance().getTabCopyright(currentTabInfo.tabId);

        string pageTpl = currentTabInfo.pageTemplate;
        if (currentTabInfo.tabId == SystemConfig.TJCode)
        {
            currentFrame = tjPageFrame;
            displayTJPanel();
            loadTJPage(currentTabInfo);
        }
        else if (pageTpl == SystemConfig.STPage)
        {
            currentFrame = verticalPageFrame;
            displayVerticalPanel(currentTabInfo.totalCount, pageTpl, currentTabInfo.tabId);
            // An empty tab fills no slots, and its display method has already hidden the frame and
            // page bar.
            if (currentTabInfo.totalCount > 0)
            {
                loadMultiPage(currentTabInfo);
            }
        }
        else
        {
            currentFrame = horizPageFrame;
            displayHorizPanel(currentTabInfo.totalCount, pageTpl, currentTabInfo.tabId);
            if (currentTabInfo.totalCount > 0)
            {
                loadMultiPage(currentTabInfo);
            }
        }
        //重新加载
        if (!GlobalMediaInfo.getInstance().CheckTabInfoComplete(currentTabInfo.tabId))
        {
            // The "no content" tip is shown only once the data is complete, so a tab still loading
            // never raises a false empty alert.
            StartCoroutine(reloadPage(currentTabInfo.tabId));
        }
        else
        {
            if (currentTabInfo.totalCount == 0)
            {
                string tmp_str = "抱歉，暂时没有内容哦！请去其他频道观看节目！";
                AlertTips.displayTips("AlertTips", tmp_str, 5.0f);
            }
        }
    }

    public void toolbar_forward()
    {
        TabInfo currentTabInfo = GlobalMediaInfo.getInstance().GetTabInfo(GlobalMediaInfo.getInstance().CurrentTabId);
        // Example: with totalPage 3 at displayIndex 3, 4 > 3, so nothing changes.
        if ((currentTabInfo.displayIndex + 1) > currentTabInfo.totalPage)
        {
            return;
        }
        currentTabInfo.displayIndex++;
        initPageItems(currentTabInfo);
        initPageBar(currentTabInfo);
        //重新加载
        if (!GlobalMediaInfo.getInstance().CheckTabInfoComplete(currentTabInfo.tabId))
        {
            // Paging into data not yet fetched leaves placeholder slots, so polling refills them
            // through loadPage once the data is complete.
            StartCoroutine(reloadPage(currentTabInfo.tabId));
        }
    }

    public void toolbar_backward()
    {
        TabInfo currentTabInfo = GlobalMediaInfo.getInstance().GetTabInfo(GlobalMediaInfo.getInstance().CurrentTabId);
        // Page 1 is the lower bound. Backward paging needs no reload check.
        if (currentTabInfo.displayIndex == 1)
        {
            return;
        }
        currentTabInfo.displayIndex--;
        initPageItems(currentTabInfo);
        initPageBar(currentTabInfo);
    }

    private void displayTJPanel()
    {
        // The exit button is shown only on the TJ panel. The back button, if showing, is swapped
        // for the tab panel.
        quitObj.gameObject.SetActive(true);
        if (backMainObj.gameObject.activeSelf)
        {
            backMainObj.gameObject.SetActive(false);
            tabPanel.gameObject.SetActive(true);
        }
        if (horizPageFrame.gameObject.activeSelf)
        {
            horizPageFrame.gameObject.SetActive(false);
        }
        if (verticalPageFrame.gameObject.activeSelf)
        {
            verticalPageFrame.gameObject.SetActive(false);
        }
        if (pageBar.activeSelf)
        {
            pageBar.SetActive(false);
        }
        if (!tjPageFrame.gameObject.activeSelf)
        {
            tjPageFrame.gameObject.SetActive(true);
        }
        secondMenu.SetActive(false);
        sortMenu.SetActive(false);
        displayVRDevice();
        displayTabDescription(SystemConfig.TJCode);
        localMenu.SetActive(true);
        vrAssist.SetActive(false);
    }

    private void displayHorizPanel(int totalCount, string pageTpl, string tabId)
    {
        vrAssist.SetActive(false);
        quitObj.gameObject.SetActive(false);
        if (tjPageFrame.gameObject.activeSelf)
        {
            tjPageFrame.gameObject.SetActive(false);
        }
        if (verticalPageFrame.gameObject.activeSelf)
        {
            verticalPageFrame.gameObject.SetActive(false);
        }

        horizPageFrame.gameObject.SetActive(true);
        pageBar.SetActive(true);
        string pCode = GlobalMediaInfo.getInstance().GetPCode(tabId);
        // When the parent category hides the tab menu, a back button replaces the tab panel and
        // local menu.
        if (GlobalMediaInfo.getInstance().DonotDisplayTabMenu(pCode))
        {
            tabPanel.gameObject.SetActive(false);
            localMenu.SetActive(false);
            backMainObj.gameObject.SetActive(true);
        }
        else
        {
            tabPanel.gameObject.SetActive(true);
            localMenu.SetActive(true);
            backMainObj.gameObject.SetActive(false);
        }

        displaySortMenu();
        displaySecondMenu();
        displayVRDevice();
        displayTabDescription(tabId);
        // The frame and bar are shown above and hidden again here for an empty tab, while the
        // menus still follow the tab.
        if (totalCount <= 0)
        {
            if (horizPageFrame.gameObject.activeSelf)
            {
                horizPageFrame.gameObject.SetActive(false);
            }
            if (pageBar.activeSelf)
            {
                pageBar.SetActive(false);
            }
        }
    }

    private void displayVerticalPanel(int totalCount, string pageTpl, string tabId)
    {
        vrAssist.SetActive(false);
        quitObj.gameObject.SetActive(false);
        if (tjPageFrame.gameObject.activeSelf)
        {
            tjPageFrame.gameObject.SetActive(false);
        }
        if (horizPageFrame.gameObject.activeSelf)
        {
            horizPageFrame.gameObject.SetActive(false);
        }

        verticalPageFrame.gameObject.SetActive(true);
        pageBar.SetActive(true);
        string pCode = GlobalMediaInfo.getInstance().GetPCode(tabId);
        if (GlobalMediaInfo.getInstance().DonotDisplayTabMenu(pCode))
        {
            tabPanel.gameObject.SetActive(false);
            localMenu.SetActive(false);
            backMainObj.gameObject.SetActive(true);
        }
        else
        {
            tabPanel.gameObject.SetActive(true);
            localMenu.SetActive(true);
            backMainObj.gameObject.SetActive(false);
        }
        displaySortMenu();
        displaySecondMenu();
        displayVRDevice();
        displayTabDescription(tabId);
        if (totalCount <= 0)
        {
            if (verticalPageFrame.gameObject.activeSelf)
            {
                verticalPageFrame.gameObject.SetActive(false);
            }
            if (pageBar.activeSelf)
            {
                pageBar.SetActive(false);
            }
        }
    }

    private void displaySortMenu()
    {
        sortMenu.SetActive(false);

        // Uses CurrentTabId rather than a parameter, so it is correct only after CurrentTabId is
        // set to the tab being loaded.
        string pCode = GlobalMediaInfo.getInstance().GetPCode(GlobalMediaInfo.getInstance().CurrentTabId);
        if (GlobalMediaInfo.getInstance().ContainsSortMenu(pCode))
        {
            sortMenu.SetActive(true);
        }
        else
        {
            sortMenu.SetActive(false);
        }
    }

    private void displaySecondMenu()
    {
        secondMenu.SetActive(false);

        string pCode = GlobalMediaInfo.getInstance().GetPCode(GlobalMediaInfo.getInstance().CurrentTabId);
        if (GlobalMediaInfo.getInstance().ContainsSecondMenu(pCode))
        {
            secondMenu.SetActive(true);
        }
        else
        {
            secondMenu.SetActive(false);
        }
    }

    private void displayVRDevice()
    {
        string pCode = GlobalMediaInfo.getInstance().GetPCode(GlobalMediaInfo.getInstance().CurrentTabId);
        // The device row and VR utility appear only for the category whose parent code matches the
        // assist code. The row shows the connected host name.
        if (pCode == GlobalVRAssist.getInstance().AssistCode)
        {
            vrDevice.SetActive(true);
            vrDevice.GetComponent<TMPro.TextMeshProUGUI>().text = string.Format("连接设备：{0}", GlobalVRAssist.getInstance().HostName);
            vrUtil.SetActive(true);
        }
        else {
            vrDevice.SetActive(false);
            vrUtil.SetActive(false);
        }
    }
    private void displayTabDescription(string tabId)
    {
        // Tabs outside this list hide the description. BDBFCode, BDBFAlbum and BDBFImport keep the
        // default local-playback label.
        if (tabId == SystemConfig.HistoryCode || tabId == SystemConfig.VRASSISTCode ||
            tabId == SystemConfig.CollectionCode || tabId == SystemConfig.BDBFCode || 
            tabId == SystemConfig.BDBFAlbum || tabId == SystemConfig.BDBFImport ||
            GlobalMediaInfo.getInstance().IsTopic(tabId))
        {
            tabDescription.SetActive(true);
            string desc = "本地播放";
            if (tabId == SystemConfig.HistoryCode)
            {
                desc = "播放历史";
            }
            else if (tabId == SystemConfig.VRASSISTCode)
            {
                desc = "飞屏";
            }
            else if (GlobalMediaInfo.getInstance().IsTopic(tabId))
            {
                // For a topic id of the form A, separator, B, this shows B, the part after the
                // first TOPIC_SEP. The topic check comes before the collection check.
                desc = tabId.Split(SystemConfig.TOPIC_SEP.ToCharArray())[1];
            }
            else if (tabId == SystemConfig.CollectionCode)
            {
                desc = "收藏";
            }
            tabDescription.GetComponent<TMPro.TextMeshProUGUI>().text = desc;
        }
        else
        {
            tabDescription.SetActive(false);
        }
    }

    /// <summary>
    /// Polls every 0.6 s. It stops once the user switches tabs, and loads the page once the data is
    /// complete; that loadPage then starts no further poll.
    /// </summary>
    IEnumerator reloadPage(string tabId)
    {
        yield return new WaitForSeconds(0.6f);
        if (GlobalMediaInfo.getInstance().CurrentTabId == tabId)
        {
            TabInfo tabInfo = GlobalMediaInfo.getInstance().GetTabInfo(tabId);
            if (GlobalMediaInfo.getInstance().CheckTabInfoComplete(tabId))
            {
                loadPage(tabInfo);
            }
            else
            {
                StartCoroutine(reloadPage(tabId));
            }
        }
    }

    private void loadTJPage(TabInfo currentTabInfo)
    {
        initTJPageItems(currentTabInfo);
    }

    private void loadMultiPage(TabInfo currentTabInfo)
    {
        initPageItems(currentTabInfo);
        initPageBar(currentTabInfo);
    }

    private void initPageItems(TabInfo currentTabInfo)
    {
        List<UIItem> items = currentFrame.GetComponent<UIPage>().getItems();
        int pageSize = items.Count;

        // Example: 8 slots, displayIndex 3, totalCount 20 gives begin 16 and end 20. Slots 0 to 3
        // show items 16 to 19, and slots 4 to 7 are hidden.
        int displayBegin = (currentTabInfo.displayIndex - 1) * pageSize;
        int displayEnd = displayBegin + pageSize;
        if (displayEnd > currentTabInfo.totalCount)
        {
            displayEnd = currentTabInfo.totalCount;
        }
        foreach (UIItem item in items)
        {
            if (displayBegin >= displayEnd)
            {
                item.gameObject.SetActive(false);
            }
            else
            {
                // The index is within totalCount but past the fetched data, so the slot shows an
                // empty MovieVo placeholder until reloadPage refills it.
                if (displayBegin >= currentTabInfo.data.Count)
                {
                    item.gameObject.SetActive(true);
                    MovieVo movieVo = new MovieVo();
                    item.init(movieVo);
                }
                else
                {
                    item.gameObject.SetActive(true);
                    item.init(currentTabInfo.data[displayBegin]);
                }
            }
            displayBegin++;
        }
    }

    private void initTJPageItems(TabInfo currentTabInfo)
    {
        int count = GlobalMediaInfo.getInstance().EnterTJCount;
        List<UIItem> items = currentFrame.GetComponent<UIPage>().getItems();
        int pageSize = items.Count;

        // EnterTJCount moves the window one page further on each visit and wraps around the data.
        // Example: 4 slots, 10 items, count 3 gives begin 8, which shows items 8, 9, 0 and 1.
        int displayBegin = (count - 1) * pageSize;
        int all = currentTabInfo.data.Count;
        // With no data, the slots keep their state and the visit counter does not advance.
        if (all > 0)
        {
            foreach (UIItem item in items)
            {
                item.gameObject.SetActive(true);
                item.init(currentTabInfo.data[displayBegin % all]);
                displayBegin++;
            }
            GlobalMediaInfo.getInstance().EnterTJCount = count + 1;
        }
    }

    private void initPageBar(TabInfo newTabInfo)
    {
        pageBar.GetComponent<UIPageBar>().init(newTabInfo.displayIndex, newTabInfo.totalPage);
    }

    public bool can_forward()
    {
        TabInfo currentTabInfo = GlobalMediaInfo.getInstance().GetTabInfo(GlobalMediaInfo.getInstance().CurrentTabId);
        if ((currentTabInfo.displayIndex + 1) > currentTabInfo.totalPage)
        {
            return false;
        }
        // Pages beyond displayablePage still have to be fetched, so moving onto one offline shows
        // the network tip and blocks the move.
        if ((currentTabInfo.displayIndex + 1) > currentTabInfo.displayablePage && Application.internetReachability == NetworkReachability.NotReachable)
        {
            AlertTips.netBrokenTips();
            return false;
        }
        return true;
    }

    public bool can_backward()
    {
        TabInfo currentTabInfo = GlobalMediaInfo.getInstance().GetTabInfo(GlobalMediaInfo.getInstance().CurrentTabId);
        if (currentTabInfo.displayIndex == 1)
        {
            return false;
        }
        return true;
    }
}
