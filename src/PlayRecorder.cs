/*
 * Stores a movie's playback position in GlobalPlayRecord and saves it, then rebuilds the history
 * tab with that movie first and serializes the tab.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayRecorder {

	public static void SetRecord(string movieCode,int seekPosition){
		GlobalPlayRecord.getInstance ().UpdatePlayPosition (movieCode,seekPosition+"");
		GlobalPlayRecord.getInstance ().SaveRecordsInfo ();
		updateHistoryTabInfo (movieCode, seekPosition);
	}

	public static int GetPlayPosition(string movieCode){
		string position= GlobalPlayRecord.getInstance ().getPlayPosition (movieCode);
		// Positions are stored as text, and int.Parse throws if the stored value is not an
		// integer.
		return int.Parse (position);

	}

	private static void updateHistoryTabInfo(string movieCode,int seekPosition){
		bool replicated = false;
		TabInfo tabInfo = GlobalMediaInfo.getInstance ()
			.GetTabInfo (SystemConfig.HistoryCode);

		List<MovieVo> listHistoryMain = new List<MovieVo>();
		// Matching entries go to the front and the rest keep their order; if two entries match,
		// the later one ends up first, since each is inserted at index 0.
		if (tabInfo.totalCount > 0) {
			 for (int i = 0; i < tabInfo.data.Count; i++) {

				if (tabInfo.data [i].code == movieCode) {
					replicated=true;
					listHistoryMain.Insert (0, tabInfo.data [i]);
				} else {
					listHistoryMain.Add (tabInfo.data [i]);
				}

			}
		}
		// With no match, the current movie from CurrentMovie is added rather than anything looked
		// up by movieCode.
		if(!replicated){
			listHistoryMain.Insert (0, CurrentMovie.getInstance().CurrentMv);
		}
		tabInfo.data = listHistoryMain;
		tabInfo.displayIndex=1;
		tabInfo.totalCount = listHistoryMain.Count;
		tabInfo.pageTemplate = GlobalMediaInfo.getInstance ().GetTabPage (SystemConfig.HistoryCode);
		int pageSize = SystemConfig.getPageItemSize (tabInfo.pageTemplate);
		// Ceiling division: 13 items with a page size of 6 gives (13 + 5) / 6 = 3 pages.
		tabInfo.totalPage = (tabInfo.totalCount + pageSize - 1) / pageSize;
		JsonUtils.SerializeMediaInfo (SystemConfig.HistoryCode, tabInfo);
	}
}
