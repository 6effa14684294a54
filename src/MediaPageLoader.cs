/*
 * Static switch between the main screen and the media detail page, both found under MainCanvas.
 * loadMediaPage finds and caches both objects on its first call. unloadMediaPage relies on that
 * cache, so a load must come before any unload. isMediaPageOn tracks which one is showing.
 */
using UnityEngine;

public class MediaPageLoader{
	/// <summary>
	/// Read by MediaInfoInit.initDetailInfo to decide whether to preload the stream.
	/// </summary>
	public static bool couldPreload;
	private static GameObject mediaPage, main;
	public static bool isMediaPageOn;
	private static int mediaPageAngle;
	private static int mainAngle = -1;

	public static void loadMediaPage(bool preload){
		couldPreload = preload;
		if (mediaPage == null) {
			mediaPage = GameObject.Find ("MainCanvas").transform.FindChild ("MediaPage").gameObject;
			main = GameObject.Find ("MainCanvas").transform.FindChild ("Main").gameObject;
		}
		main.SetActive (false);
		isMediaPageOn = true;
		mediaPage.SetActive (true);

		// The page is activated before InitInfo, so the coroutines InitInfo starts can run on it.
		mediaPage.GetComponent<MediaInfoInit> ().InitInfo ();

		// 进入媒体页面事件上报
		if (preload) {
			TabInfo tab = GlobalMediaInfo.getInstance ().GetTabInfo (GlobalMediaInfo.getInstance ().CurrentTabId);
			MediaPageEventReporter.openPage (tab.tabId, tab.displayIndex);
		}
	}

	public static void unloadMediaPage(){
		mediaPage.SetActive (false);
		isMediaPageOn = false;
		main.SetActive (true);

		SelectMovieUIMgr smui = GameObject.Find ("UIMgr").GetComponent<SelectMovieUIMgr> ();
		// The tab is rebuilt only if the selection UI has not set pageInited, which avoids redoing
		// a finished layout.
		if (!smui.pageInited) {
			smui.initTab (GlobalMediaInfo.getInstance ().CurrentTabId);
		}

		// 退出媒体页面事件上报
		MediaPageEventReporter.closePage();
	}

}
