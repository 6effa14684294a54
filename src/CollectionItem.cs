/*
 * Menu entry for the collection tab. On the first Start in the process, it reads the locally
 * recorded collection codes, posts up to 100 of them, and merges the returned movies into the
 * collection TabInfo. A successful reply updates the tab's list, counts and page numbers and
 * caches the tab to disk. After a failed request, the disk copy is loaded only if totalCount is
 * still negative. On confirm, it syncs the collection records into the tab and shows the page of
 * its selected second-level menu.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using LitJson;

public class CollectionItem: LocalMenuItem
{
	private SelectMovieUIMgr uiMgr;

	void Start()
	{
		if (first)
        {
			startLoadCollectiomInfo ();
			first = false;
        }

        uiMgr = GameObject.Find("UIMgr").GetComponent<SelectMovieUIMgr>();
	}
		
	/// <summary>
	/// Static, so it is shared by every instance and survives scene reloads; only the first Start
	/// to see it true sends the request.
	/// </summary>
	private static bool first = true;
	private void startLoadCollectiomInfo()
	{
        GlobalCollectionRecord.getInstance().LoadRecordsInfo();

		if (GlobalCollectionRecord.getInstance ().hasPlayRecord ()) {
			StartCoroutine (loadColletionInfo ());
		} else {
			// With no records, nothing is requested and totalCount becomes 0, which marks the tab
			// as empty rather than unloaded.
			TabInfo tab = GlobalMediaInfo.getInstance ().GetTabInfo (SystemConfig.CollectionCode);
			tab.totalCount = 0;
		}
	}

	private IEnumerator loadColletionInfo()
    {
		List<string> records = GlobalCollectionRecord.getInstance ().GetRecords ();

		StringBuilder sb = new StringBuilder ();
		int count = 0;
		for (int i = 0; i < records.Count; i++)
		{
			if(i >= 100) break;//最多收藏100部影片，超过之后，不予处理
			// A comma goes before every code but the first, so records A, B, C give "A,B,C".
			if (sb.Length > 0) {
				sb.Append (",");
				count++;
			}
			sb.Append (records [i]);
		}

		WWWForm wf=new WWWForm();

		wf.AddField("codes",sb.ToString());

		WWW www=new WWW(SystemConfig.PlayHistoryURL+"&version="+VersionChecker.curVersion,wf);

		yield return www;

		bool success = false;

		if (string.IsNullOrEmpty(www.error))
		{
			string json = System.Text.Encoding.UTF8.GetString(www.bytes);
			if (json != string.Empty)
			{
				JsonData jd = JsonMapper.ToObject(json);
				if ((int)jd["rc"] == 0)
				{
					JsonData body = jd["body"];
					JsonData categorysItems = body["categorysItems"];
				    TabInfo tab = GlobalMediaInfo.getInstance().GetTabInfo(SystemConfig.CollectionCode);
					List<MovieVo> data = tab.data;

					// If the tab starts empty, codes are not compared. Otherwise each movie is
					// checked by code against the list, which also holds the movies appended
					// earlier in this loop, so a known code is not added twice.
					bool needCheck = data.Count>0;
					for (int i = 0; i < categorysItems.Count; ++i)
					{
						MovieVo movie = JsonUtils.jsonToMovieVo(categorysItems[i], SystemConfig.CollectionCode);

						if ( !movie.episoded && GlobalPlayRecord.getInstance().HasHistoryPlayEpisode(movie.code))
							movie.episoded = true;
					
						bool inData = false;
						if (needCheck)
						{
							for (int j = 0; j < data.Count; ++j)
							{
								if (data[j].code == movie.code)
								{
									inData = true;
									break;
								}
							}
						}
						if (!inData) data.Add(movie);
					}

					tab.totalCount = (int)body["totalCount"];
					tab.data = data;

					int pageSize = SystemConfig.getPageItemSize(tab.pageTemplate);
					// Rounds up: a totalCount of 25 with a page size of 12 gives 3 pages.
					// displayablePage counts only the pages backed by items already loaded.
					tab.totalPage = (tab.totalCount + pageSize - 1)/pageSize;
					tab.displayablePage = (tab.data.Count + pageSize - 1)/pageSize;

					JsonUtils.SerializeMediaInfo(SystemConfig.CollectionCode, tab);

					success = true;
				}
			}
		} 
		else Debug.Log("网络出错，获取媒体信息失败...");
		
		//load local file since success is false
		if (!success && ( GlobalMediaInfo.getInstance().GetTabInfo(SystemConfig.CollectionCode).totalCount <0))
		{
			TabInfo tabinfo = JsonUtils.UnSerializeMediaInfo(SystemConfig.CollectionCode);
			if (null != tabinfo)
			{
				GlobalMediaInfo.getInstance().UpdateTabInfo(SystemConfig.CollectionCode, tabinfo);
			}
		}
	}

	public void OnTarget()
    {
		base.OnTarget();
	}

	public void OutTarget()
    {
		base.OutTarget();
	}

	public override void Todo()
	{
		base.Todo();

        GlobalCollectionRecord.getInstance().synCollectionTabInfo();
		uiMgr.showPage(GlobalMediaInfo.getInstance().GetSelectedSecondMenu(SystemConfig.CollectionCode));
	}
}
