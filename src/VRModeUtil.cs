using UnityEngine;
using UnityEngine.EventSystems;


public class VRModeUtil {

    public VRModeUtil()
	{

	}
    
	/// <summary>
	/// 切换到单人模式via google sdk.
	/// </summary>
	public static void enterSingleMode(){
		// All helpers here act only on Cardboard. On other devices they do nothing.
		if (SystemConfig.CurrentVRDevice == SystemConfig.VRDevice.Cardboard) {
			GvrViewer.Instance.VRModeEnabled = false;
		}
	}

    /// <summary>
    /// 切换到VR双屏模式via google sdk.
    /// </summary>
    public static void enterVRMode()
    {
        if (SystemConfig.CurrentVRDevice == SystemConfig.VRDevice.Cardboard)
        {
            GvrViewer.Instance.VRModeEnabled = true;
        }
    }

    /// <summary>
    /// 在单人模式和VR双屏模式中头控输入和手控输入之间切换.
    /// </summary>
    /// <param name="enabled">If set to <c>true</c> enabled.</param>
    public static void changeGazeInputModuleStatus(bool enabled)
	{
		if (SystemConfig.CurrentVRDevice == SystemConfig.VRDevice.Cardboard) {
            #region VR头控与手控设备切换
            // GameObject.Find returns null when "VRCameraMain 1" is missing, so this line throws.
            // The object and its child names must stay as written.
            Transform _EventSystem = GameObject.Find ("VRCameraMain 1").transform.FindChild ("GVR").FindChild ("EventSystem");
			// The two modules are always set to opposite states, so exactly one input module is
			// active.
			_EventSystem.GetComponent<StandaloneInputModule> ().enabled = !enabled;
			_EventSystem.GetComponent<GvrPointerInputModule> ().enabled = enabled;
            #endregion
        } 
	}

	/// <summary>
	/// 显示/隐藏头控标示十字.
	/// </summary>
	/// <param name="display">If set to <c>true</c> display.</param>
	public static void changeCrossHairStatus(bool display)
	{
		if (SystemConfig.CurrentVRDevice == SystemConfig.VRDevice.Cardboard) {
            #region VR头控设备显示/隐藏头控表示十字
            // Uses the same hard-coded hierarchy as the gaze switch, and throws if any level is
            // missing.
            Transform _CrossHair = GameObject.Find ("VRCameraMain 1").transform.FindChild ("GVR").FindChild ("MainCamera").FindChild ("CrossHair");
			_CrossHair.gameObject.SetActive (display);
            #endregion
		} 
	}

	/// <summary>
	/// 显示/隐藏缓冲信息.
	/// </summary>
	/// <param name="display">If set to <c>true</c> display.</param>
	public static void changeBufferingInfoStatus(bool display)
	{
		if (SystemConfig.CurrentVRDevice == SystemConfig.VRDevice.Cardboard) {
            #region VR头控设备显示/隐藏缓冲信息显示
            Transform VRMain = GameObject.Find ("VRCameraMain 1").transform;
			GameObject go = VRMain.FindChild("GVR").FindChild ("MainCamera").FindChild ("Info").gameObject;
			go.SetActive (display);
            #endregion
		}
	}
}
