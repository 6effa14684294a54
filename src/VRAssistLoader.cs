/*
 * Discovers a local assist service and loads its catalog into GlobalMediaInfo. A status request,
 * parsed by checkVRAssistStatus, sets the service host and the AssistAlive flag. When the service
 * is alive, the category list is fetched and then page 1 of each sub-menu. Once the responses are
 * counted in, the sub-tab items are merged into the assist parent tab and the stored callback
 * updates the UI. refreshVRAssist repeats the status check while no load is running, with
 * GlobalVRAssist.InRefresh as the guard.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Text;
using LitJson;
using System.Collections.Generic;

public class VRAssistLoader : TabInfoUtil {
    public SomeDelegate callback;
    public GameObject tjPageFrame;
    public GameObject horizPageFrame;
    public GameObject verticalPageFrame;
    public GameObject secondMenu;
    public GameObject sortMenu;
    public GameObject pageBar;
    public GameObject quitObj;
    public GameObject assistDev;
    public GameObject localMenu;
    public GameObject tabPanel;
    public GameObject backMainObj;
    public GameObject vrAssist;
    private SelectMovieUIMgr uiMgr;

    private string tabCode;
    private int totalSubMenuCount;
    private int loadedSubMenuCount;


    // Use this for initialization
    void Start () {
        tabCode = SystemConfig.VRASSISTCode;
        uiMgr = GameObject.Find("UIMgr").GetComponent<SelectMovieUIMgr>();
        
	}

    void OnEnable()
    {
        StartCoroutine(refreshVRAssist());
    }

    public void loadTabInfo(){
        // Clearing callback means this initial load updates data without triggering any UI reload.
        callback = null;
        StartCoroutine(getServerInfo());
    }

    public void LoadingVRAssist()
    {
        tjPageFrame.SetActive(false);
        horizPageFrame.SetActive(false);
        verticalPageFrame.SetActive(false);
        secondMenu.SetActive(false);
        sortMenu.SetActive(false);
        pageBar.SetActive(false);
        quitObj.SetActive(false);
        assistDev.SetActive(false);
        localMenu.SetActive(false);
        tabPanel.SetActive(false);
        backMainObj.SetActive(true);
        vrAssist.SetActive(true);

        string oldTabCode = GlobalMediaInfo.getInstance().CurrentTabId;
        TabEventReporter.changeTab(oldTabCode, this.tabCode);
    }

    IEnumerator getServerInfo()
    {   
        // Both flags are cleared first, so checkVRAssistStatus takes the first-discovery branch
        // and adopts the first server listed.
        GlobalVRAssist.getInstance().AssistAlive = false;
        GlobalVRAssist.getInstance().InRefresh = false;
        string reqURL = "http://127.0.0.1:8808/multicast/";
        WWW www = new WWW(reqURL);
        yield return www;
        checkVRAssistStatus(www);
        if (GlobalVRAssist.getInstance().AssistAlive)
        {
            startLoadLocalTabCodeInfo();
        }
    }

    /// <summary>
    /// A failed request leaves AssistAlive unchanged; rc other than 1 or an empty server list sets it false.
    /// </summary>
    public void checkVRAssistStatus(WWW www)
    {   
        if (string.IsNullOrEmpty(www.error))
        {
            string serverInfo = Encoding.UTF8.GetString(www.bytes);
            Debug.Log("serverInfo " + serverInfo);

            JsonData jd = JsonMapper.ToObject(serverInfo);
            if ((Int32)jd["rc"] == 1 )
            {
                JsonData serverArr = jd["server"];
                if (serverArr.Count > 0)
                {
                    // On first discovery the first listed server becomes the host. Once the
                    // service is alive, the flag stays true only while the stored host is still
                    // listed, so a different server never replaces it.
                    if (!GlobalVRAssist.getInstance().AssistAlive)
                    {
                        SystemConfig.LocalURLHost = "http://" + (string)serverArr[0]["ip"] + ":" + (int)serverArr[0]["port"] + "/";
                        GlobalVRAssist.getInstance().HostName = (string)serverArr[0]["hostname"];
                        GlobalVRAssist.getInstance().AssistAlive = true;
                    }
                    else
                    {
                        bool exist = false;
                        for (int i = 0; i < serverArr.Count; i++)
                        {
                            // Each entry is rebuilt in the same form as LocalURLHost so that a
                            // plain string comparison can find it; e.g. two listed entries with
                            // neither matching set AssistAlive to false.
                            string curHost = "http://" + (string)serverArr[i]["ip"] + ":" + (int)serverArr[i]["port"] + "/";
                            if (curHost == SystemConfig.LocalURLHost)
                            {
                                exist = true;
                                break;
                            }
                        }
                        GlobalVRAssist.getInstance().AssistAlive = exist;
                      
                    }
                    
                }
                else
                {
                    GlobalVRAssist.getInstance().AssistAlive = false;
                }
                Debug.Log("refresh serverInfo count: " + serverArr.Count + " " + SystemConfig.LocalURLHost + " " + GlobalVRAssist.getInstance().HostName + " " + GlobalVRAssist.getInstance().AssistAlive);
            }
            else
            {
                GlobalVRAssist.getInstance().AssistAlive = false;
            }
        }
    }

    public void startLoadLocalTabCodeInfo()
    {
        // InRefresh is set before the coroutine starts, so refreshVRAssist skips its checks until
        // loading finishes.
        GlobalVRAssist.getInstance().InRefresh = true;
        StartCoroutine(loadLocalTabCodeInfo());
    }

    IEnumerator loadLocalTabCodeInfo()
    {
        string reqURL = SystemConfig.LocalURLHost + SystemConfig.LocalCategory + "?version=" + VersionChecker.curVersion;
        WWW www = new WWW(reqURL);
        yield return www;
        processCategory(www, false);

        loadAllLocalData();
    }

    private void startLoadLocalData(string tabId)
    {
        StartCoroutine(loadLocalData(tabId));
    }

    IEnumerator loadLocalData(string tabId)
    {
        string reqURL = SystemConfig.LocalURLHost + SystemConfig.LocalCategoryItem + "&categoryCode=" + tabId + "&pageIndex=" + 1 + "&version=" + VersionChecker.curVersion;
        WWW www = new WWW(reqURL);
        yield return www;

        // The counter also advances for failed requests, so one failed sub-menu does not block
        // completion.
        loadedSubMenuCount++;
        if (string.IsNullOrEmpty(www.error))
        {
            string json = System.Text.Encoding.UTF8.GetString(www.bytes);
            processCategoryItem(json, tabId, string.Empty, 1);
        }

        // Completion fires when the count reaches one less than the sub-menu count; e.g. with 4
        // sub-menus, the third finished request runs the merge and the callback.
        if (loadedSubMenuCount == totalSubMenuCount - 1)
        {
            initVRAssistData();

            TabInfo ptab = GlobalMediaInfo.getInstance().GetTabInfo(GlobalVRAssist.getInstance().AssistCode);
            // ContentChange is set when the merged item count differs from the stored TotalCount,
            // and reloadVRAssistWhenChange reads it to decide whether to redraw the page.
            if (GlobalVRAssist.getInstance().TotalCount != ptab.data.Count)
            {
                GlobalVRAssist.getInstance().ContentChange = true;
            }

            if (callback != null)
            {
                callback();
            }

            GlobalVRAssist.getInstance().InRefresh = false;
        }
    }

    private void loadAllLocalData()
    {
        List<TabCodeInfo> subMenu = GlobalMediaInfo.getInstance().GetSecondMenu(GlobalVRAssist.getInstance().AssistCode);
        loadedSubMenuCount = 0;

        // With no sub-menus nothing is requested, so InRefresh is released here instead of after
        // the last response.
        if (null != subMenu && subMenu.Count > 0)
        {
            totalSubMenuCount = subMenu.Count;
            foreach (TabCodeInfo item in subMenu)
            {
                // The entry whose code equals the assist code is not requested, since it is the
                // parent tab that initVRAssistData fills.
                if (item.code != GlobalVRAssist.getInstance().AssistCode)
                {
                    startLoadLocalData(item.code);
                }
                    
            }
        }
        else
        {
            GlobalVRAssist.getInstance().InRefresh = false;
        }
    }
    
    private void initVRAssistData()
    {        
        TabInfo tab = GlobalMediaInfo.getInstance().GetTabInfo(GlobalVRAssist.getInstance().AssistCode);
        tab.ResetTabInfo();

        List<TabCodeInfo> subMenu = GlobalMediaInfo.getInstance().GetSecondMenu(GlobalVRAssist.getInstance().AssistCode);
        if (null != subMenu)
        {
            foreach (TabCodeInfo item in subMenu)
            {
                if (item.code != GlobalVRAssist.getInstance().AssistCode)
                {
                    TabInfo subTab = GlobalMediaInfo.getInstance().GetTabInfo(item.code);
                    if (subTab.data.Count > 0)
                    {
                        foreach (MovieVo vo in subTab.data)
                        {
                            tab.data.Add(vo);
                        }
                    }
                }
            }

            tab.totalCount = tab.data.Count;
            int pageSize = SystemConfig.getPageItemSize(tab.pageTemplate);
            // Both counts round up to whole pages; e.g. 25 items with a page size of 10 give 3
            // pages.
            tab.totalPage = (tab.totalCount + pageSize - 1) / pageSize;
            tab.displayablePage = (tab.data.Count + pageSize - 1) / pageSize;
            // A display index past the last page falls back to 1. With no items totalPage is 0, so
            // any positive index resets to 1.
            if (tab.displayIndex > tab.totalPage)
            {
                tab.displayIndex = 1;
            }
        } 
    }

    IEnumerator refreshVRAssist()
    {
        // Each run waits 3 seconds and then starts the next run at its end, so the check repeats
        // for as long as the chain keeps going.
        yield return new WaitForSeconds(3);
        if (!GlobalVRAssist.getInstance().InRefresh)
        {   
            bool preStatus = GlobalVRAssist.getInstance().AssistAlive;
            string reqURL = "http://127.0.0.1:8808/multicast/";
            WWW www = new WWW(reqURL);
            yield return www;
            checkVRAssistStatus(www);

            if (GlobalVRAssist.getInstance().AssistAlive)
            {   
                Debug.Log("refresh startLoadLocalTabCodeInfo ");
                GlobalVRAssist.getInstance().ContentChange = false;
                GlobalVRAssist.getInstance().TotalCount = 0;
                // The load coroutine pauses at its first request, so the callback below is
                // assigned before any sub-menu response can invoke it.
                startLoadLocalTabCodeInfo();
                if (!preStatus)
                {
                    // A newly found service gets the reload that can open the assist view. A
                    // service that was already alive gets the change-aware reload.
                    callback = new SomeDelegate(reloadVRAssist);
                }
                else
                {
                    callback = new SomeDelegate(reloadVRAssistWhenChange);
                }

            }
            else if (preStatus)
            {
                // A service that was alive but is now gone triggers the same reload with no data
                // load, so the assist view reflects the new state.
                reloadVRAssist();
            }

        }

        StartCoroutine(refreshVRAssist());
    }

    public void reloadVRAssist()
    {   
        if (vrAssist.activeSelf)
        {
            vrAssist.GetComponent<VRAssist>().reloadVRAssist();
        }
        else
        {
            LoadingVRAssist();
        }
    }

    public void reloadVRAssistWhenChange()
    {
        TabInfo tab = GlobalMediaInfo.getInstance().GetTabInfo(GlobalVRAssist.getInstance().AssistCode);
        // There are three independent checks. An open view with items refreshes its panels. A
        // closed view with no items opens the assist view. A closed view with items redraws the
        // selected sub-tab's page only when ContentChange is set.
        if (vrAssist.activeSelf && tab.data.Count > 0)
        {
            vrAssist.GetComponent<VRAssist>().reloadVRAssist();
        }

        if (!vrAssist.activeSelf && tab.data.Count == 0)
        {
            LoadingVRAssist();
        }
        
        if (!vrAssist.activeSelf && tab.data.Count > 0 && GlobalVRAssist.getInstance().ContentChange)
        {
            uiMgr.showPage(GlobalMediaInfo.getInstance().GetSelectedSecondMenu(GlobalVRAssist.getInstance().AssistCode));
        }
    }
}
