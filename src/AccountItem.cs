/*
 * Switches the menu to the account view when this item is chosen. It records the account code as
 * the current tab, hides the page frames, menus, page bar and other side panels, and leaves only
 * the back button and account info visible.
 */
using UnityEngine;

public class AccountItem : LocalMenuItem {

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
	
	public GameObject accountInfo;
	
	override public void Todo()
	{
		base.Todo ();
		GlobalMediaInfo.getInstance().CurrentTabId = SystemConfig.ACCOUNTCode;
		
		tjPageFrame.SetActive (false);
		horizPageFrame.SetActive (false);
		verticalPageFrame.SetActive (false);
		secondMenu.SetActive (false);
		sortMenu.SetActive (false);
		pageBar.SetActive (false);
		quitObj.SetActive (false);
		assistDev.SetActive (false);
		localMenu.SetActive (false);
		tabPanel.SetActive (false);
		backMainObj.SetActive (true);
		accountInfo.SetActive (true);
	}
}
