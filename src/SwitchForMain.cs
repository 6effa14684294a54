/*
 * On SELF_QUEST devices, draws a bottom-right button that toggles between single-screen and VR
 * mode. It disables itself on other devices. Start applies the stored SingleScreen setting. Each
 * click reports the mode being left, then switches. enterSingle and enterVR set the flag and apply
 * the same gaze, crosshair and buffering settings through VRModeUtil.
 */
using UnityEngine;

public class SwitchForMain : MonoBehaviour {

    private float screenW;
    private float screedH;
    private float settingsWidth;
    GUIStyle btnStyle;

    [SerializeField]
    Texture singleSwitchBtn;
    [SerializeField]
    Texture vrSwitchBtn;

    void Start () 
	{
        if (SystemConfig.CurrentVRDevice != SystemConfig.VRDevice.SELF_QUEST)
        {
            gameObject.SetActive(false);
        }
        else
        {
            screenW = Screen.width;
            screedH = Screen.height;
            // At 1920 px wide the button is 144 px square, in the bottom-right corner.
            settingsWidth = screenW * 0.075f;
            if (GlobalParameter.getInstance().SingleScreen) {
                enterSingle();
            } else {
                enterVR();
            }
        }
	}
	
	void OnGUI()
    {
        if (SystemConfig.CurrentVRDevice == SystemConfig.VRDevice.SELF_QUEST)
        {
            if (btnStyle == null)
            {
                btnStyle = GUI.skin.GetStyle("button");
                btnStyle.fontSize = (int)(screenW / 1920.0f * 36);
            }
            // Clearing the backgrounds keeps the button from drawing a box over the texture drawn
            // beneath it.
            btnStyle.normal.background = null;       //设置背景填充  
            btnStyle.hover.background = null;
            btnStyle.active.background = null;
            // The icon shows the mode the click will switch to: vrSwitchBtn while in
            // single-screen, singleSwitchBtn while in VR.
            if (GlobalParameter.getInstance().SingleScreen) {
                GUI.DrawTexture(new Rect(screenW - settingsWidth, screedH - settingsWidth, settingsWidth, settingsWidth), vrSwitchBtn);
            } else {
                GUI.DrawTexture(new Rect(screenW - settingsWidth, screedH - settingsWidth, settingsWidth, settingsWidth), singleSwitchBtn);
            }
            // An empty-label button over the same rect detects the click on the drawn icon.
            if (GUI.Button(new Rect(screenW - settingsWidth, screedH - settingsWidth, settingsWidth, settingsWidth), string.Empty))
            {
                Debug.Log("Clicked the button with text");
                // Read before toggling, so the report names the mode being left.
                string type = GlobalParameter.getInstance().SingleScreen ? "single" : "double";
                CommuInterface.reportScreenSwitch(type, UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
                if (GlobalParameter.getInstance().SingleScreen) {
                    enterVR();
                }
                else {
                    enterSingle();
                }
            }
        }
    }

    private void enterSingle() {
        GlobalParameter.getInstance().SingleScreen = true;
        VRModeUtil.enterSingleMode();
        VRModeUtil.changeGazeInputModuleStatus(true);
        VRModeUtil.changeCrossHairStatus(true);
        VRModeUtil.changeBufferingInfoStatus(false);
    }

    private void enterVR() {
        // The camera rotation is adjusted before VR mode is entered.
        CameraRotationUtil.adjustCameraRotation(false, 0, 0);
        GlobalParameter.getInstance().SingleScreen = false;
        VRModeUtil.enterVRMode();
        VRModeUtil.changeGazeInputModuleStatus(true);
        VRModeUtil.changeCrossHairStatus(true);
        VRModeUtil.changeBufferingInfoStatus(false);
    }
}
