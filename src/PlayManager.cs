/*
 * Play/pause button. Its paused flag mirrors the player and picks the icon. Loading calls Pause,
 * Stop and GetPauseStatus to hold playback on carrier data, and PlayerContinue calls
 * updatePlayStatus after resuming.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayManager : SelectedUtil {
	private bool paused = false;
	void Start () {
		selectedTime = 1.5f;
	}
	 
	void OnEnable(){
		// Syncs the flag from the player's state name each time the button is enabled.
		paused = VideoManagerGeter.Get ().GetCurrentState ().ToString () == "PAUSED";
		updateTexture ();
	}

	public void OnTarget() {
		// Ignores targeting while the broken-network panel is showing; OnTarget2 skips that check
		// but keeps the Loading and VIP checks.
		if(existNetworkStatus()){
			return;
		}
		if(Loading.CanPlayPause() && ! CurrentMovie.getInstance().NeedVIPAccount){
			updateTexture ();
			base.OnTarget();
		}
	}

	public void OnTarget2() {
		if(Loading.CanPlayPause() && ! CurrentMovie.getInstance().NeedVIPAccount){
			updateTexture ();
			base.OnTarget();
		}
	}

	public void OutTarget() {
		updateTexture ();
		base.OutTarget();
	}

	public override void Todo() {
		GetReticle().fillAmount = 0;
		if(paused)
		{
			// Resuming on carrier data records the user's permission, so Loading's poll does not
			// pause playback again.
			if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork) {
				VideoManagerGeter.Get ().SetCarrierStatus (true);
			}
			VideoManagerGeter.Get ().Play ();
			paused = false;
		}
		else
		{
			VideoManagerGeter.Get ().Pause ();
			paused = true;
		}
	}

	public void Pause(){
		VideoManagerGeter.Get ().Pause ();
		paused = true;
		updateTexture ();
	}

	/// <summary>
	/// Unlike Pause, this never calls the player's Pause; it clears carrier permission, reports
	/// reachability and shows the play icon.
	/// </summary>
	public void Stop(){
		VideoManagerGeter.Get ().SetCarrierStatus (false);
		VideoManagerGeter.Get ().SetNetWorkStatus ((int)Application.internetReachability);
		paused = true;
		updateTexture ();
	}

	public bool GetPauseStatus(){
		return paused;
	}
		
	public void updatePlayStatus(){
		paused = false;
		updateTexture ();
	}

	private void updateTexture () {
		if (paused) {
			GetComponent<Image> ().overrideSprite = Resources.Load<Sprite> ("Texture/NewPlay/play/play_normal");
		} else {
			GetComponent<Image> ().overrideSprite = Resources.Load<Sprite> ("Texture/NewPlay/play/stop_normal");
		}
	}
		
	/// <summary>
	/// Checks only the network panel under UICanvas/InfoPanel.
	/// </summary>
	public static bool existNetworkStatus(){
		return GameObject.Find("UICanvas").transform
			.FindChild("InfoPanel").FindChild("BrokenNetwork").gameObject.activeSelf;
	}
}
