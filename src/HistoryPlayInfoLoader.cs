/*
 * Loads the play history once per process. On the first Start it reads the local play records and,
 * if there are any, posts up to 100 of their codes as a comma-separated list. The returned movies
 * are merged into the history TabInfo, and a movie already present is matched by code and not
 * added again. Counts and page numbers are then recomputed and the tab is cached to disk. If the
 * request fails while the tab's totalCount is still negative, the disk cache is loaded instead.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using LitJson;

public class HistoryPlayInfoLoader : MonoBehaviour
{
	/// <summary>
	/// Static, so a Start in another instance, or after a scene reload, skips the request.
	/// </summary>
	private static bool first = true;
	void Start()
	{
		if (first)
        {
			startLoadHistoryInfo ();
			first = false;
        }
	}

	private void startLoadHistoryInfo()
	{
		GlobalPlayRecord.getInstance ().LoadRecordsInfo ();

		if (GlobalPlayRecord.getInstance ().hasPlayRecord ()) {
			StartCoroutine (loadHistoryInfo ());
		} else {
			TabInfo tab = GlobalMediaInfo.getInstance ().GetTabInfo (SystemConfig.HistoryCode);
			tab.totalCount = 0;
		}
	}

	private IEnumerator loadHistoryInfo()
    {
		List<string> records = GlobalPlayRecord.getInstance ().GetRecords ();

		StringBuilder sb = new StringBuilder ();
		int count = 0;
		for (int i = 0; i < records.Count; i++)
		{
			if(i >= 100) break;//最多处理100部影片，超过之后，不予处理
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
				// An rc of 0 marks a successful reply. Any other value leaves success false and
				// goes on to the cache check.
				if ((int)jd["rc"] == 0)
				{
					JsonData body = jd["body"];
					JsonData categorysItems = body["categorysItems"];
					TabInfo tab = GlobalMediaInfo.getInstance().GetTabInfo(SystemConfig.HistoryCode);
					List<MovieVo> data = tab.data;
					
					bool needCheck = data.Count > 0;
					for (int i = 0; i < categorysItems.Count; ++i)
					{
						MovieVo movie = JsonUtils.jsonToMovieVo(categorysItems[i], SystemConfig.HistoryCode);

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
					// Rounds up: 25 items with a page size of 12 give 3 pages.
					tab.totalPage = (tab.totalCount + pageSize - 1)/pageSize;
					tab.displayablePage = (tab.data.Count + pageSize - 1)/pageSize;
					
					JsonUtils.SerializeMediaInfo(SystemConfig.HistoryCode, tab);
					
					success = true;
				}
			}
		} 
		else Debug.Log("网络出错，获取媒体信息失败...");
		
		//load local file since success is false
		if (!success && ( GlobalMediaInfo.getInstance().GetTabInfo(SystemConfig.HistoryCode).totalCount <0))
		{
			// Reached only when no successful reply arrived and the tab has not yet been given a
			// non-negative count.
			TabInfo tabinfo = JsonUtils.UnSerializeMediaInfo(SystemConfig.HistoryCode);
			if (null != tabinfo)
			{
				GlobalMediaInfo.getInstance().UpdateTabInfo(SystemConfig.HistoryCode, tabinfo);
			}
		}
	}
}
