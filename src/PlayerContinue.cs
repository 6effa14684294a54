/*
 * Button that resumes the player, first granting carrier-data permission when on carrier data, and
 * then marks the pause button as playing so its flag and icon match.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerContinue : SelectedUtil {
		
	void Start () {
		selectedTime = 2f;
	}
	 
	public void OnTarget() {
		base.OnTarget ();
	}

	public void OutTarget() {
		base.OutTarget();
	}

	public override void Todo() {
		GetReticle().fillAmount = 0;
		if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork) {
			VideoManagerGeter.Get ().SetCarrierStatus (true);
		}
		VideoManagerGeter.Get ().Play ();

		UnityEngine.SceneManagement.Scene scene = 
			UnityEngine.SceneManagement.SceneManager.GetActiveScene ();
		// The pause button sits under Container_new/detailMenus in the 360 scene and under
		// Container otherwise, the same paths Loading uses.
		if(scene.name == "360MoviePlay"){
			PlayManager playmanager = GameObject.Find("UICanvas").transform.FindChild("Controller").FindChild("Container_new").FindChild("detailMenus").FindChild("Pause").GetComponent<PlayManager>();
			if(playmanager != null){
				playmanager.updatePlayStatus ();
			}
		}else{
			PlayManager playmanager = GameObject.Find("UICanvas").transform.FindChild("Controller").Find("Container").FindChild("Pause").GetComponent<PlayManager>();
			if(playmanager != null){
				playmanager.updatePlayStatus ();
			}
		}
	}
}
