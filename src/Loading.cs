/*
 * Drives the loading overlays for video playback: a broken-network panel and a buffering panel
 * with a status label. Start picks object paths by scene and VR device, finds the PlayManager on
 * the pause button and the media player, and holds streaming on carrier data until the user allows
 * it. Update then polls about once a second and puts the screen in one of three states: carrier
 * data held, loading, or playing. The couldPlayPause flag it keeps is read by PlayManager through
 * the static CanPlayPause to decide whether the play button responds.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class Loading : MonoBehaviour {

	private Transform brokenNetwork;
	private Transform buffering;
	private Transform pauseButton;

	private PlayManager playManager;
	private MediaPlayerCtrl mediaPlayer;
	private TextMeshProUGUI bufferingText;

	/// <summary>
	/// Seconds added up since the last poll; Update runs its checks only after this passes 1.
	/// </summary>
	private float interval = 0.0f;
	/// <summary>
	/// Counts polls spent in a loading state, so roughly seconds of buffering; it goes back to zero
	/// once the player leaves those states.
	/// </summary>
	private int bufferTotalTime = 0;

	/// <summary>
	/// True when the play/pause button may act: set while carrier data is held, so the user can
	/// resume, and during normal playback; cleared while loading.
	/// </summary>
	private bool couldPlayPause = false;

	void Start () {
		if (UnityEngine.SceneManagement.SceneManager.GetActiveScene ().name == "360MoviePlay") {
			init360Objects ();
		} else {
			initNormalObjects ();
		}
		// The label is the first child of the buffering panel, so this must run after one of the
		// init methods has assigned buffering.
		bufferingText = buffering.GetChild (0).GetComponent<TextMeshProUGUI> ();

		playManager = pauseButton.GetComponent<PlayManager> ();
		mediaPlayer = VideoManagerGeter.Get ();
		// A streamed movie on carrier data with no carrier permission recorded in the player shows
		// the network panel, and Stop marks the button paused and clears that permission.
		if (!CurrentMovie.getInstance ().IsRealLocalMv () && 
			!mediaPlayer.GetCarrierStatus () && 
			Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork) {
			displayNetwork ();
			playManager.Stop ();
			couldPlayPause = true;
		}
	}

	void Update () {	
		// deltaTime is added each frame until interval passes 1, and the frame that resets it adds
		// nothing, so the checks run a little less often than once per second: at 60 fps, about
		// every 62 frames.
		if(this.interval <= 1){
			this.interval += Time.deltaTime;
		} else {
			this.interval = 0f;
			// A movie needing a VIP account hides both panels and skips everything else, including
			// the reachability report at the end.
			if (CurrentMovie.getInstance ().NeedVIPAccount) {
				hiddeAll ();
				return;
			}

			bool isUserAllow = mediaPlayer.GetCarrierStatus ();
		
			if (!CurrentMovie.getInstance ().IsRealLocalMv () && !isUserAllow && Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork) {
				// Pausing only when the button isn't already paused stops this from calling Pause
				// and showing the panel again on every poll.
				if (!playManager.GetPauseStatus ()) {
					displayNetwork ();
					playManager.Pause ();
					couldPlayPause = true;
				}
			} else if (mediaPlayer.GetCurrentState ().ToString () == "NOT_READY" || mediaPlayer.GetCurrentState ().ToString () == "READY" || mediaPlayer.GetCurrentState ().ToString () == "BUFFERING") {
				// A stream with no connectivity shows the network panel instead of buffering text;
				// a local movie never takes this path.
				if (!CurrentMovie.getInstance ().IsRealLocalMv () && Application.internetReachability == NetworkReachability.NotReachable) {
					displayNetwork ();
				} else {
                    bufferTotalTime++;
					displayBuffer ();
					
					// A local movie shows the counter, so 5 polls reads as 5 seconds; a stream
					// past 30 polls shows a weak-network notice; otherwise the label shows the
					// current download speed.
					if (CurrentMovie.getInstance ().IsLocalMv ()) {						
						bufferingText.text = "正在缓冲" + bufferTotalTime+ "秒...";
					}else if (bufferTotalTime > 30) {
						bufferingText.text = "网络太弱，缓冲无力\n努力加载中";
					} else {
						bufferingText.text= "正在缓冲，请稍等...(" + GetDownloadSpeed () + ")";
					}
				}
				couldPlayPause = false;
			}else{
				bufferTotalTime = 0;
				couldPlayPause = true;
				hiddeAll();
			}
			// Reports the NetworkReachability value as an int on each poll, so the player sees
			// connectivity changes within about a second.
			mediaPlayer.SetNetWorkStatus((int)Application.internetReachability);
		}
	}

	/// <summary>
	/// Reads the player's speed string as a byte count: null or blank gives 0KB/S, "500" gives 500
	/// / 1024 = 0 and so 500B/S, and "2048" gives 2KB/S. The text must parse as an integer, or
	/// int.Parse throws.
	/// </summary>
	private string GetDownloadSpeed(){
		string byteSize =  mediaPlayer.GetDownloadSpeed ();
		if (byteSize == null || byteSize.Trim ().Length == 0) {
			return "0KB/S";
		}
		int kbSize = int.Parse (byteSize) / 1024;
		if (kbSize <= 0) {
			return int.Parse (byteSize) + "B/S";
		}
		return kbSize + "KB/S";
	}

	private void displayBuffer(){
		brokenNetwork.gameObject.SetActive (false);
		buffering.gameObject.SetActive (true);
	}

	private void displayNetwork () {
		brokenNetwork.gameObject.SetActive (true);
		buffering.gameObject.SetActive (false);
	}

	private void hiddeAll () {
		brokenNetwork.gameObject.SetActive (false);
		buffering.gameObject.SetActive (false);
	}

	/// <summary>
	/// The panels sit under the VR camera rig, whose hierarchy differs by device. In the Cardboard
	/// branch the network panel is the one on UICanvas, the same object
	/// PlayManager.existNetworkStatus checks.
	/// </summary>
	private void init360Objects () {
		if (SystemConfig.CurrentVRDevice == SystemConfig.VRDevice.GearVr) {
			brokenNetwork = GameObject.Find ("VRCameraMain 1").transform
				.FindChild ("OVRCameraRig")
				.FindChild ("TrackingSpace")
				.FindChild ("CenterEyeAnchor")
				.FindChild ("Info")
				.FindChild ("Broken Network");
			buffering = GameObject.Find ("VRCameraMain 1").transform
				.FindChild ("OVRCameraRig")
				.FindChild ("TrackingSpace")
				.FindChild ("CenterEyeAnchor")
				.FindChild ("Info")
				.FindChild ("Buffering");
		} else if (SystemConfig.CurrentVRDevice == SystemConfig.VRDevice.Deepoon) {
			UnityEngine.Debug.Log ("loading set360value");
			brokenNetwork = GameObject.Find ("VRCameraMain 1").transform
				.FindChild ("DpnCameraRig")
				.FindChild ("TrackingSpace")
				.FindChild ("CenterEyeAnchor")
				.FindChild ("CrossHair")
				.FindChild ("Info")
				.FindChild ("Broken Network");
			buffering = GameObject.Find ("VRCameraMain 1").transform
				.FindChild ("DpnCameraRig")
				.FindChild ("TrackingSpace")
				.FindChild ("CenterEyeAnchor")
				.FindChild ("CrossHair")
				.FindChild ("Info")
				.FindChild ("Buffering");
		} else if (SystemConfig.CurrentVRDevice == SystemConfig.VRDevice.Cardboard) {
			brokenNetwork = GameObject.Find ("UICanvas").transform
				.FindChild ("InfoPanel")
				.FindChild ("BrokenNetwork");

			buffering = GameObject.Find ("VRCameraMain 1").transform
				.FindChild ("GVR")
				.FindChild ("MainCamera")
				.FindChild ("Info")
				.FindChild ("Buffering");
		} else if (SystemConfig.CurrentVRDevice == SystemConfig.VRDevice.IdeaLens) {
			brokenNetwork = GameObject.Find ("VRCameraMain 1").transform
				.FindChild ("IVRCamera")
				.FindChild ("Anchor")
				.FindChild ("Info")
				.FindChild ("Broken Network");
			buffering = GameObject.Find ("VRCameraMain 1").transform
				.FindChild ("IVRCamera")
				.FindChild ("Anchor")
				.FindChild ("Info")
				.FindChild ("Buffering");
		}
		// In the 360 scene the pause button sits under Container_new/detailMenus rather than
		// Container; PlayerContinue uses the same two paths.
		pauseButton = GameObject.Find ("UICanvas").transform
			.FindChild ("Controller")
			.FindChild("Container_new")
			.FindChild("detailMenus")
			.FindChild("Pause");
	}

	private void initNormalObjects () {
		brokenNetwork = GameObject.Find ("UICanvas").transform
			.FindChild ("InfoPanel")
			.FindChild ("BrokenNetwork");
		buffering = GameObject.Find ("UICanvas").transform
			.FindChild ("InfoPanel")
			.FindChild ("Buffering");
		pauseButton = GameObject.Find ("UICanvas").transform
			.FindChild ("Controller")
			.FindChild ("Container")
			.FindChild("Pause");
	}

	public bool getCouldPlayPlause(){
		return couldPlayPause;
	}
		
	/// <summary>
	/// Looks up the Loading component on UICanvas/MovieLoader at every call, so that object must
	/// carry this component.
	/// </summary>
	public static bool CanPlayPause(){
		Loading loading = GameObject.Find ("UICanvas").transform.FindChild("MovieLoader").GetComponent<Loading> ();
		return loading.getCouldPlayPlause ();
	}
}
