/*
 * Shows the first-start help once for each movie kind, 2D or 360, as picked by is2DMovie. The
 * matching firstStartVo flag is set as soon as the sequence starts, so the help does not show
 * again while that flag stays true. Nothing shows when firstStartVo is null.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayFirstStartHelp : MonoBehaviour {
	public bool is2DMovie;
	public GameObject playHelp;
	public GameObject VolumeHelp;
	public GameObject LockHelp;
	// Use this for initialization
	void Start () {
		if(is2DMovie){
			if(GlobalParameter.getInstance().firstStartVo != null &&
				!GlobalParameter.getInstance().firstStartVo.help2D ){
				StartCoroutine(showHelp());
				GlobalParameter.getInstance().firstStartVo.help2D = true;
				ControlPanelListener.ShowHelpTip = true;
			}
		}else{
		if(GlobalParameter.getInstance().firstStartVo != null && 
			!GlobalParameter.getInstance().firstStartVo.help360 ){
			StartCoroutine(showHelp());
				GlobalParameter.getInstance().firstStartVo.help360 = true;
				ControlPanelListener.ShowHelpTip = true;
		}
		}
	}
	
	/// <summary>
	/// Each panel shows for 3.5 seconds in turn: 7 seconds in all, or 10.5 with the lock help,
	/// which appears only for 2D movies on Cardboard.
	/// </summary>
	IEnumerator showHelp(){
		playHelp.SetActive(true);
		yield return new WaitForSeconds(3.5f);
		playHelp.SetActive(false);
		VolumeHelp.SetActive(true);
		yield return new WaitForSeconds(3.5f);
		VolumeHelp.SetActive(false);
		if(SystemConfig.CurrentVRDevice == SystemConfig.VRDevice.Cardboard && is2DMovie){
			LockHelp.SetActive(true);
			yield return new WaitForSeconds(3.5f);
			LockHelp.SetActive(false);
		}
	}
}
