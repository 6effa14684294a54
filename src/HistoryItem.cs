/*
 * Menu entry that, on confirm, shows the page of the history tab's selected second-level menu
 * through the UI manager found in Start.
 */
using UnityEngine;
using LitJson;

public class HistoryItem: LocalMenuItem
{
	private SelectMovieUIMgr uiMgr;

	void Start()
    {
        uiMgr = GameObject.Find("UIMgr").GetComponent<SelectMovieUIMgr>();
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
		uiMgr.showPage(GlobalMediaInfo.getInstance().GetSelectedSecondMenu(SystemConfig.HistoryCode));
	}
}
