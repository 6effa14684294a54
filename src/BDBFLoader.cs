using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

public class BDBFLoader : LocalMenuItem {
	
	private SelectMovieUIMgr uiMgr;
	
	private string tabCode = SystemConfig.BDBFCode;

	void Start () {
		initBDBFInfo ();
		uiMgr = GameObject.Find("UIMgr").GetComponent<SelectMovieUIMgr>();
	}

	private void initBDBFInfo() {
		TabCodeInfo bdBFTabCodeInfo = new TabCodeInfo ();
		bdBFTabCodeInfo.code = SystemConfig.BDBFCode;
		bdBFTabCodeInfo.name = "本地播放";
		bdBFTabCodeInfo.template = "1";
		bdBFTabCodeInfo.bitrate = "1300";
		
		GlobalMediaInfo.getInstance ().AddTabCodeInfo (bdBFTabCodeInfo.code, bdBFTabCodeInfo);
		GlobalMediaInfo.getInstance ().AddPCode (bdBFTabCodeInfo.code, bdBFTabCodeInfo.code);
	}

	public void OnTarget() {
		base.OnTarget();
	}

	public void OutTarget() {
		base.OutTarget();
	} 
	
	public override void Todo()
	{
		base.Todo();

		initBDTabInfo ();
		uiMgr.showPage(GlobalMediaInfo.getInstance().GetSelectedSecondMenu(tabCode));
	}


	public void initBDTabInfo()
	{
		initBDSubTabInfo (tabCode, 0);
	}
	
	private void initBDSubTabInfo(string subCode, int type)
	{
		// Reads the tab as last saved, before the live copy is reset, so earlier per-entry types
		// can be carried over.
		TabInfo oldInfo = JsonUtils.UnSerializeMediaInfo(subCode);
		TabInfo info = GlobalMediaInfo.getInstance ().GetTabInfo (subCode);
		info.ResetTabInfo ();
		
		
		
		List<MovieVo> tempList = getlistByJson(type);

		for (int i = 0; i < tempList.Count; i++) {
			//如果之前播放过，则使用其原始的type信息，这样方便在页眉可以选择不同的类型进行播放
			if (oldInfo != null) {
				for (int j = 0; j < oldInfo.data.Count; j++) {
					// Matching is by code; the first match wins, and its saved type replaces the
					// one from the new list.
					if (tempList [i].code == oldInfo.data [j].code) {
						tempList [i].type = oldInfo.data [j].type;
						break;
					}
				}
			}
			info.data.Add (tempList [i]);
		}
		
		info.totalCount = info.data.Count;
		int itemPerPage = SystemConfig.getPageItemSize (info.pageTemplate);
		// Ceiling division: 25 entries at 10 per page gives (25 + 9) / 10 = 3 pages, and 0 entries
		// gives 0 pages.
		info.totalPage = (info.totalCount + itemPerPage - 1) / itemPerPage;
		// Uses the same count as totalPage, so both values are equal here.
		info.displayablePage = (info.data.Count + itemPerPage - 1) / itemPerPage;
		
		// An empty list is not saved, so the last non-empty saved data stays available for type
		// lookup on the next refresh.
		if (info.totalCount > 0) {
			JsonUtils.SerializeMediaInfo (subCode, info);
		}
	}

	private List<MovieVo> getlist(string pathname, string vtype)  {
        List<MovieVo> files = new List<MovieVo>();
        try {
		
			string[] allFiles = System.IO.Directory.GetFiles(pathname);
			UnityEngine.Debug.Log("getList: " + pathname + " " + allFiles.Length);
			for (int i = 0; i < allFiles.Length; i++) {
				
				// Extensions are matched by suffix only, with no dot and no case folding.
				if (allFiles[i].EndsWith("mp4") || allFiles[i].EndsWith("rmvb") || allFiles[i].EndsWith("avi") )
				{
					MovieVo newMv = new MovieVo();
					// The file name after the last '/' serves as both name and code, and the
					// thumbnail path is the play URL with ".jpg" appended.
					newMv.name = allFiles[i].Substring(allFiles[i].LastIndexOf("/") + 1);
					newMv.code = newMv.name;
					newMv.type = vtype;
					newMv.playUrl = "file://" + allFiles[i];
					newMv.horizontalPic = newMv.playUrl + ".jpg";
					newMv.verticalPic = newMv.playUrl + ".jpg";
					newMv.rating = "1300";
					newMv.attachedChannel = tabCode;
					files.Add(newMv);
				}  
			}      
		} catch(System.Exception e) {
		   UnityEngine.Debug.Log(e.Message);
		}
		
		return files;
    }

	private List<MovieVo> getlistByJson(int vtype) {

		List<MovieVo> mvList = new List<MovieVo>();
		try {
			string content  = CommuInterface.getLocalData(vtype);

			JsonData jsonList = LitJson.JsonMapper.ToObject(content);

			for (int i=0; i < jsonList.Count;i ++)
			{
				 MovieVo newMv = JsonUtils.jsonToLocalMovieVo(jsonList[i], tabCode);
				 mvList.Add(newMv);
			}
					  
		} catch(Exception e) {
		   UnityEngine.Debug.Log(e.Message);
		   // Any parse or mapping failure empties the list, so a partial result is never returned.
		   mvList.Clear();
		}
		
		// Reports the current tab id, the platform and the count joined by '+', e.g.
		// "<tab>+Android+12", and only when entries were found.
		if(mvList.Count>0){
			string info=string.Format("{0}+{1}+{2}",GlobalMediaInfo.getInstance().CurrentTabId,"Android",mvList.Count);
			EventReporter.reportOnLocalEventWithParam(info);
		}
		return mvList;
    }

}
