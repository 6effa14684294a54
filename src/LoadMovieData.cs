/*
 * Builds the main tab bar and keeps its tab data loading. On the first Start in the process, it
 * requests the category list, makes the first category the current tab, creates one button per
 * category and requests page 1 of every tab. A later Start rebuilds the buttons from the stored
 * data without new requests, then either reloads the media page or reopens the current tab. A
 * repeating coroutine checks every 2 seconds whether the current tab needs its next page. Replies
 * are parsed by the inherited processCategoryItem. Top-level tabs in the default sort are cached
 * to disk and their images loaded.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using TMPro;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using CurvedUI;


public class LoadMovieData : TabInfoUtil
{
	/// <summary>
	/// These flags survive scene reloads. tabInfoInited stops a second category request, and loaded
	/// tells Start that the tabs can be rebuilt from stored data.
	/// </summary>
	private static bool tabInfoInited = false;
    private static bool loaded = false;

	[SerializeField] private Transform tabPanel;
	[SerializeField] private Transform secondMenu;
	[SerializeField] private Transform sortMenu;
	[SerializeField] private GameObject tabPrefab;

    private SelectMovieUIMgr uiMgr;
    private int totalTabNum;

	private static LoadMovieData instance=null;

    /// <summary>
    /// When true, the next Start reopens the current tab instead of reloading the media page, and
    /// then resets this flag.
    /// </summary>
    public static bool loadFromVREntry = false;

	// Use this for initialization
	void Start ()
	{
        GlobalParameter.getInstance().PlayFrom2D = false;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        uiMgr = GameObject.Find("UIMgr").GetComponent<SelectMovieUIMgr>();

		if (!tabInfoInited)
        {
			StartCoroutine(loadTabCodeInfo());
			tabInfoInited = true;
        }

        // Becomes true only after initTabsInfo has run, so a Start that comes while the first
        // category request is still pending builds nothing.
        if (loaded)
        {
			initTabsInfo (false);
			if (CurrentMovie.getInstance().ImmPlay!=true &&(!loadFromVREntry))
            {
				MediaPageLoader.loadMediaPage(false);
			} else 
			{
				uiMgr.initTab(GlobalMediaInfo.getInstance().CurrentTabId);
                loadFromVREntry = false;
			}
			StartCoroutine(updateTabData ());
		} 
	}

    IEnumerator updateTabData()
    {
        // Never ends: each pass waits 2 seconds and then starts another pass.
        yield return new WaitForSeconds(2f);

        TabInfo tabInfo = GlobalMediaInfo.getInstance().GetTabInfo(GlobalMediaInfo.getInstance().CurrentTabId);
        // Fetches the next page once the view is within 4 pages of the last displayable page and
        // the server has more, e.g. 200 items with PAGESIZE 100 asks for page 3.
        if (tabInfo.displayIndex + 4 >= tabInfo.displayablePage
            && tabInfo.data.Count < tabInfo.totalCount)
        {
            StartLoadTabData(tabInfo.tabId, GlobalMediaInfo.getInstance().GetSelectedSortMenu(tabInfo.tabId), tabInfo.data.Count / SystemConfig.PAGESIZE + 1);
        }
        StartCoroutine(updateTabData());
    }

    /// <summary>
    /// Adds the curved-canvas components to every graphic, input field and TextMeshPro text under
    /// the tab panel, inactive ones included. Objects that already have the component are skipped,
    /// so a repeated call adds no duplicates. SetAllDirty makes the meshes rebuild with the effect.
    /// </summary>
    private void AddEffectToChildren()
    {
        foreach (var image in tabPanel.GetComponentsInChildren<Graphic>(true))
        {
            if (image.GetComponent<CurvedUIVertexEffect>() == null)
            {
                image.gameObject.AddComponent<CurvedUIVertexEffect>();
                image.SetAllDirty();
            }
        }
        foreach (var input in tabPanel.GetComponentsInChildren<InputField>(true))
        {
            if (input.GetComponent<CurvedUIInputFieldCaret>() == null)
            {
                input.gameObject.AddComponent<CurvedUIInputFieldCaret>();
            }
        }
        foreach (var text in tabPanel.GetComponentsInChildren<TextMeshProUGUI>(true))
        {
            if (text.GetComponent<CurvedUITMP>() == null)
            {
                text.gameObject.AddComponent<CurvedUITMP>();
                text.SetAllDirty();
            }
        }
    }

    /// <summary>
    /// first is true only for the call made after the category request, and only that call requests
    /// page 1 of each tab.
    /// </summary>
    private void initTabsInfo(bool first)
    {
        totalTabNum = GlobalMediaInfo.getInstance().GetTabCount();
        string currentTab = GlobalMediaInfo.getInstance().GetPCode(GlobalMediaInfo.getInstance().CurrentTabId);
        // A tab that hides the tab menu uses the previous tab's parent code to find the second
        // menu.
        if (GlobalMediaInfo.getInstance().DonotDisplayTabMenu(currentTab))
        {
            currentTab = GlobalMediaInfo.getInstance().GetPCode(GlobalParameter.getInstance().PreTabId);
        }
        List<TabCodeInfo> tcodes = GlobalMediaInfo.getInstance().GetSecondMenu(currentTab);
        RectTransform tabPanelTransform = tabPanel.GetComponent<RectTransform>();
        Vector3 position = tabPanelTransform.localPosition;
        // When that parent has a second menu, the panel is moved left by MenuPosDiff.
        if(null != tcodes)
        {
            position.x -=  SystemConfig.MenuPosDiff;
            tabPanelTransform.localPosition = position;
        }
        for (int i = 0 ; i < totalTabNum ; i++)
        {
            GameObject go = GameObject.Instantiate(tabPrefab);
            go.transform.parent = this.tabPanel;
			// Setting transform.parent keeps the world placement, so z and scale are reset to make
			// the button sit flat in the panel.
			Vector3 pos = go.GetComponent<RectTransform>().anchoredPosition3D ; 
			pos.z = 0.0f ; 
			go.GetComponent<RectTransform>().anchoredPosition3D = pos ; 
            go.transform.localScale = Vector3.one;

            Transform text = go.transform.Find("Label");
            string tabCode = GlobalMediaInfo.getInstance().GetTabCodeByIndex(i);

			text.GetComponent<TextMeshProUGUI>().text = GlobalMediaInfo.getInstance().GetTabName(tabCode);

			go.GetComponent<UITabTrigger>().TabCode = tabCode;
            go.GetComponent<UITabTrigger>().LoadIcon(GlobalMediaInfo.getInstance().getTabIconURL(tabCode));

			if (first)
				StartLoadTabData(tabCode, GlobalMediaInfo.getInstance().GetSelectedSortMenu(tabCode), 1);
        }

        if (GameObject.Find("MainCanvas").GetComponent<CurvedUISettings>() != null)
        {
            AddEffectToChildren();       
        }
        loaded = true;

        StartCoroutine(updateTabData());
    }

	private IEnumerator loadTabCodeInfo()
	{
        string reqURL = SystemConfig.CategoryURL + "?version=" + VersionChecker.curVersion+"&channelId="+CrashReport.getChannelNumber();
		WWW www = new WWW(reqURL);
		yield return www;
		processCategory(www, true);
		// The first category becomes the current tab before the buttons are built, because
		// initTabsInfo reads the current tab to choose the second menu.
		GlobalMediaInfo.getInstance ().CurrentTabId = GlobalMediaInfo.getInstance ().GetTabCodeByIndex (0);
		initTabsInfo(true);
        uiMgr.initTab(GlobalMediaInfo.getInstance().GetTabCodeByIndex(0));
	}

	public void StartLoadTabData(string categoryCode, string sortKey, int pageIndex)
	{
		StartCoroutine(loadTabData (categoryCode, sortKey, pageIndex));
	}

	private IEnumerator loadTabData(string categoryCode, string sortKey, int pageIndex)
	{
		string reqURL = string.Empty;
		// The recommend tab always asks for one page of 48 items, whatever pageIndex and sortKey
		// are.
		if(categoryCode == SystemConfig.TJCode)
        {
			reqURL = SystemConfig.RecommendURL + "?version=" + VersionChecker.curVersion + "&pageSize=48&pageIndex=1";
        } else {
			reqURL = SystemConfig.CategoryItemURL + "&categoryCode=" + categoryCode + "&pageIndex=" + pageIndex + "&version=" + VersionChecker.curVersion;
			if (sortKey.Length > 0)
				reqURL += "&sortKey=" + sortKey;
		}

		WWW www = new WWW(reqURL);
		yield return www;

        if (string.IsNullOrEmpty(www.error))
        {
            string json = System.Text.Encoding.UTF8.GetString(www.bytes);
			processCategoryItem(json, categoryCode, sortKey, pageIndex);
        } 
		//加载并缓存图片信息
		if(categoryCode == SystemConfig.TJCode || ((GlobalMediaInfo.getInstance ().GetPCode (categoryCode) == categoryCode) && (sortKey == SystemConfig.DefaultSortKey)))
        {
			TabInfo tabinfo = GlobalMediaInfo.getInstance().GetTabInfo(categoryCode);
			// A count of zero or less means no usable data arrived, so the disk copy replaces it
			// when one exists.
			if (tabinfo.totalCount <= 0)
			{
				//if数据获取失败则从本地缓存文件中拿数据
                TabInfo tab = JsonUtils.UnSerializeMediaInfo(categoryCode);
                if (null != tab)
                {
                    GlobalMediaInfo.getInstance().UpdateTabInfo(categoryCode, tab);
                }
			} else {

				//缓存界面数据;
				JsonUtils.SerializeMediaInfo(categoryCode, tabinfo);
				// Images are loaded for at most the last page's items, e.g. 130 items start at index
				// 30.
				int imageStartIndex = tabinfo.data.Count - SystemConfig.PAGESIZE;
				if(imageStartIndex < 0) imageStartIndex = 0;
				StartCoroutine (ImageLoader.getInstance ().ImageLoad (GlobalMediaInfo.getInstance ().GetTabInfo (categoryCode).data, tabinfo.pageTemplate, imageStartIndex, tabinfo.data.Count));
			}
		}

    }

    public void StartLoadTopicData(string topicID, string categoryCode)
    {
        StartCoroutine(loadTopicData(topicID, categoryCode));
    }

    /// <summary>
    /// Fetches a topic's items and passes the body to processTopicItem; on a network error nothing
    /// is stored.
    /// </summary>
    private IEnumerator loadTopicData(string topicID, string categoryCode)
    {
        string reqURL = SystemConfig.TopicUrl + "?version=" + VersionChecker.curVersion + "&topicId=" + topicID;
        WWW www = new WWW(reqURL);
        yield return www;

        if (string.IsNullOrEmpty(www.error))
        {
            string json = System.Text.Encoding.UTF8.GetString(www.bytes);
            processTopicItem(json, categoryCode);
        }
	}
}
