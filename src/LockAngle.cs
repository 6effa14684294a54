using UnityEngine;
using UnityEngine.UI;

public class LockAngle : SelectedUtil {
	public static bool sceneLocked = false;
	/// <summary>
	/// Stays NEARLOCK until Start reads a saved value; the file stores 0 for FARLOCK and 1 for
	/// NEARLOCK.
	/// </summary>
	public static FARNEAR lockType = FARNEAR.NEARLOCK;

	private GvrHead gvrHead;

	private Transform mainCamera;

	public GameObject lockedBackground;

	public MessageUtil messageUtil;

	public GameObject firstPlayHelp;

	public GameObject controller;

	public GameObject resetter;

	public GameObject title; 

	public enum FARNEAR{
		FARLOCK = 0,
		NEARLOCK = 1
	}
	/// <summary>
	/// Assigned only on Cardboard, and read only inside Cardboard checks.
	/// </summary>
	private Transform crossHair;

	void Start () {
		selectedTime = 1f;

		string savedLockType = FileUtils.LoadFileForPlayRate(Application.persistentDataPath+"/LOCK_TYPE.TXT");
		// A missing or empty file keeps the current static type; any stored text other than 0
		// means NEARLOCK.
		if(savedLockType!=null && savedLockType!=string.Empty){
			if(savedLockType == "0"){
				lockType = FARNEAR.FARLOCK;
			}else{
				lockType = FARNEAR.NEARLOCK;
			}
		}

		if(SystemConfig.CurrentVRDevice == SystemConfig.VRDevice.Cardboard){
			crossHair = GameObject.Find ("VRCameraMain 1").transform
				.FindChild ("GVR")
				.FindChild ("MainCamera")
				.FindChild ("CrossHair");
		}
	}

	public void OnTarget() {
		// Gives no hover feedback while the broken-network panel is showing.
		if(PlayManager.existNetworkStatus()){
			return;
		}
		base.OnTarget();
		if (sceneLocked) {
			GetComponent<Image> ().overrideSprite = Resources.Load<Sprite> ("Texture/NewPlay/lock/unlock_hover");
		} else {
			GetComponent<Image> ().overrideSprite = Resources.Load<Sprite> ("Texture/NewPlay/lock/lock_hover");			
		}
		CommuInterface.startAcceler ();
	}

	public void OutTarget() {
		base.OutTarget();
		if (sceneLocked) {
			GetComponent<Image> ().overrideSprite = Resources.Load<Sprite> ("Texture/NewPlay/lock/unlock_normal");
		} else {
			GetComponent<Image> ().overrideSprite = Resources.Load<Sprite> ("Texture/NewPlay/lock/lock_normal");			
		}
		CommuInterface.stopAcceler ();
	}

	public override void Todo() {
		GetReticle().fillAmount = 0;
		if (sceneLocked) {
			UnlockScreen ();
		} else {
			lockScreen ();
		}		
	}

	private void lockScreen(){

		LockEventReporter.startLock ((int)lockType);

		firstPlayHelp.SetActive (false);
		lockedBackground.SetActive (true);
		getGvrHead ().trackRotation = false;

		Quaternion fixedRotation=Quaternion.identity;

		// The rotation starts from identity and gets a 180-degree roll on z when the device
		// reports landscape-right.
		if(CommuInterface.deviceLandscapeRight()){
			var eruler = fixedRotation.eulerAngles;
			eruler.z = 180;
			fixedRotation.eulerAngles = eruler;
		}
		getGvrHead ().transform.localRotation = fixedRotation;

		limitCameraRotation ();
		enableLockedCamera ();
		showLockTypeMsg ();
		changePos ();
		CommuInterface.stopAcceler ();
		GetComponent<Image> ().overrideSprite = Resources.Load<Sprite> ("Texture/NewPlay/lock/lock_normal");
		displayOther (false);

		GameObject.Find("UICanvas").transform
			.FindChild("UnLockPanel").gameObject.SetActive(true);

		sceneLocked = true;
	}

	public void UnlockScreen() {
		// Because of this guard, a second call or a call while unlocked does nothing.
		if (sceneLocked) {
			LockEventReporter.unLock ();
				CameraRotationUtil.adjustCameraRotation(false,0f,0f);
			disableLockedCamera ();
			resetPos ();
			lockedBackground.SetActive (false);
			messageUtil.MessageShowAndHide ("已解除锁定模式", 2f);
			getGvrHead ().trackRotation = true;
			GetComponent<Image> ().overrideSprite = Resources.Load<Sprite> ("Texture/NewPlay/lock/unlock_normal");
			displayOther (true);
			GameObject.Find("UICanvas").transform
				.FindChild("UnLockPanel").gameObject.SetActive(false);
			sceneLocked = false;
		}
	}

	/// <summary>
	/// Returns the far-view label unless the type is NEARLOCK. getAntiLockDesc returns the other
	/// label, which LockMenu shows as the type the next press switches to.
	/// </summary>
	public static string getLockDesc(){
		string desc = "远景";
		if(lockType == LockAngle.FARNEAR.NEARLOCK){
			desc = "近景";
		}
		return desc;
	}

	public static string getAntiLockDesc(){
		string desc = "远景";
		if(lockType == LockAngle.FARNEAR.FARLOCK){
			desc = "近景";
		}
		return desc;
	}

	private void limitCameraRotation(){

		if(lockType == LockAngle.FARNEAR.FARLOCK){
			CameraRotationUtil.adjustCameraRotation (true,8f,17f);
		}else{
			CameraRotationUtil.adjustCameraRotation (true,10f,27f);
		}
	}

	/// <summary>
	/// Flips the type and at once reapplies the rotation limit and camera position, without
	/// checking sceneLocked. It then saves the type so that later Start calls restore it.
	/// </summary>
	public void changeLockType(){
		if (lockType == FARNEAR.FARLOCK) {
			lockType = FARNEAR.NEARLOCK;
		} else {
			lockType = FARNEAR.FARLOCK;
		}
		limitCameraRotation();
		changePos ();
		recordLockType();
		showLockTypeMsg ();

	}

	private void changePos(){
		CameraPosUtil.changeCameraPosWhenLock(lockType == FARNEAR.FARLOCK);
	}

	private void resetPos(){
		CameraPosUtil.resetCameraPosWhenUnlock();
	}

	private void recordLockType(){
		FileUtils.WriteFile(Application.persistentDataPath+"/LOCK_TYPE.TXT",
			(lockType == FARNEAR.FARLOCK) ? "0" : "1",false);
	}

	private void showLockTypeMsg(){
		messageUtil.MessageShowAndHide ("已开启"+getLockDesc()+"锁定模式", 4f);
	}

	/// <summary>
	/// On Cardboard the MainCamera tag moves from the GVR camera to LockedCamera under the
	/// crosshair, so Camera.main then finds the locked camera. LockRotation on the crosshair pins
	/// its rotation to CameraRotationUtil.fixed_rotation.
	/// </summary>
	private void enableLockedCamera(){
		if (SystemConfig.CurrentVRDevice == SystemConfig.VRDevice.Cardboard) {
			crossHair.GetComponent<LockRotation> ().enabled = true;
			crossHair.Find ("LockedCamera").gameObject.SetActive (true);
			crossHair.Find ("LockedCamera").tag = "MainCamera";	
			GetMainCamera().tag = "Untagged";
		}
	}

	/// <summary>
	/// Reverses enableLockedCamera and zeroes the crosshair's local rotation, so the tag and the
	/// active camera go back to the GVR camera.
	/// </summary>
	private void disableLockedCamera(){
		if (SystemConfig.CurrentVRDevice == SystemConfig.VRDevice.Cardboard) {
			crossHair.localRotation = Quaternion.identity;
			crossHair.GetComponent<LockRotation> ().enabled = false;
			crossHair.Find ("LockedCamera").gameObject.SetActive (false);
			crossHair.Find ("LockedCamera").tag = "Untagged";
			GetMainCamera().tag = "MainCamera";
		}
	}

	private void displayOther(bool display){
		controller.SetActive (display);
		resetter.SetActive (display);
		title.SetActive (display);
	}

	/// <summary>
	/// Cached on first use; both this and GetMainCamera use the GVR/MainCamera path whatever the
	/// device.
	/// </summary>
	private GvrHead getGvrHead () {
		if (gvrHead == null) {
			gvrHead = GameObject.Find("VRCameraMain 1").transform.FindChild("GVR").FindChild("MainCamera")
				.GetComponent<GvrHead> ();
		}
		return gvrHead;
	}

	private Transform GetMainCamera(){
		if (mainCamera == null) {
			mainCamera = GameObject.Find ("VRCameraMain 1").transform.FindChild ("GVR").FindChild ("MainCamera");
		}
		return mainCamera;
	}

	/// <summary>
	/// Static entry point for code without a LockAngle reference. It does nothing while unlocked;
	/// otherwise it finds the UnLock button under UnLockPanel and calls its UnlockScreen.
	/// </summary>
	public static void absUnlockScreen() {
		if (sceneLocked) {
			Transform trans = GameObject.Find ("UICanvas").transform.FindChild ("UnLockPanel").Find ("Container").FindChild ("UnLock");
			if (trans != null) {
				trans.GetComponent<LockAngle> ().UnlockScreen ();
			}
		}
	}
}
