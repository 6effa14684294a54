/*
 * Menu entry for the VR assist tab. Hovering shows the loader and loads its tab info, and leaving
 * hides it again. On confirm, it makes VRASSISTCode the current tab and starts loading the assist
 * content.
 */
using UnityEngine;

public class FeiPingItem : LocalMenuItem
{
	private VRAssistLoader assistLoader;
	// Use this for initialization
	void Start ()
	{
		assistLoader = GameObject.Find ("MainCanvas").transform.Find ("Main") .Find("VRAssistLoader").transform.GetComponent <VRAssistLoader>();
	}
	
	public void OnTarget()
	{
		base.OnTarget();

		assistLoader.transform.gameObject.SetActive (true);
		assistLoader.loadTabInfo ();
	}

	public void OutTarget()
	{
		base.OutTarget();

		assistLoader.transform.gameObject.SetActive (false);
	}

	public override void Todo()
	{
		base.Todo();

		GlobalMediaInfo.getInstance().CurrentTabId = SystemConfig.VRASSISTCode;

		assistLoader.LoadingVRAssist ();
	}
}
