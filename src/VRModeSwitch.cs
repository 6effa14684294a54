/*
 * Handles switching playback scenes between VR and single-screen mode. On Start it enters the mode
 * named by GlobalParameter.SingleScreen. While Cardboard VR mode is on, OnGUI draws a square
 * button in the bottom-right corner that switches to single-screen mode. Single mode turns off
 * gaze input, the crosshair and buffering info, and puts video objects on layer 11. It also
 * enlarges the video by videoScreenScale and swaps the UI canvas for the touch canvas.
 */
using UnityEngine;
using System.Diagnostics;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class VRModeSwitch : MonoBehaviour {
    [SerializeField]
    private GameObject touchCanvas;

    [SerializeField]
    private GameObject uiCanvas;

    private float screenW;
    private float screedH;
    private float settingsWidth;
    private GUIStyle btnStyle;

    [SerializeField]
    private Texture switchBtn;
	/// <summary>
	/// Shared with VRModeBtn, which divides by the same factor to undo the enlargement made in
	/// enterSingle.
	/// </summary>
	public static float videoScreenScale = 1.3f;

	void Start () {
        screenW = Screen.width;
        screedH = Screen.height;
        // The corner button is a square 7.5% of screen width on each side, e.g. 144 px on a
        // 1920-wide screen.
        settingsWidth = screenW * 0.075f;

        if (GlobalParameter.getInstance().SingleScreen)
        {
            enterSingle();
        } else {
            enterVR();
        }
	}

	void OnGUI()
    {
        if ((SystemConfig.VRDevice.Cardboard == SystemConfig.CurrentVRDevice) && GvrViewer.Instance.VRModeEnabled)
        {
            if (btnStyle == null)
            {
                btnStyle = GUI.skin.GetStyle("button");
				// Font size scales from 36 at 1920 px width, e.g. 27 at 1440 px; it is set once,
				// when the style is first fetched.
				btnStyle.fontSize = (int)((screenW / 1920.0f) * 36);
            }

            // Backgrounds are cleared so only the drawn texture shows beneath the button.
            btnStyle.normal.background = null;
            btnStyle.hover.background = null;
            btnStyle.active.background = null;
            GUI.DrawTexture(new Rect(screenW - settingsWidth, screedH - settingsWidth, settingsWidth, settingsWidth), switchBtn);
            // The button covers the same rect as the texture and has no label, so the texture acts
            // as the clickable image.
            if (GUI.Button(new Rect(screenW - settingsWidth, screedH - settingsWidth, settingsWidth, settingsWidth), string.Empty))
            {
                UnityEngine.Debug.Log("Clicked the button with text");
				string switchType = GlobalParameter.getInstance().SingleScreen ? "single" : "double";
				CommuInterface.reportScreenSwitch (switchType,SceneManager.GetActiveScene().name);
                enterSingle();
                EventReporter.reportTouchMode(1);
            }
        }
    }

    private void enterSingle()
    {
        GlobalParameter.getInstance().SingleScreen = true;
        VRModeUtil.enterSingleMode();
        VRModeUtil.changeGazeInputModuleStatus(false);
        VRModeUtil.changeCrossHairStatus(false);
        VRModeUtil.changeBufferingInfoStatus(false);

        if (SceneManager.GetActiveScene().name == "3DMoviePlay") {
			var obj = GameObject.Find ("VideoLeft");
			obj.layer = 11;
		}

		string vType = CurrentMovie.getInstance().CurrentMv.type;
		if (vType == SystemConfig.VOD3603D) {
			if (SceneManager.GetActiveScene ().name == "360MoviePlay") {
				var obj = GameObject.Find ("test_sphere");
				obj.layer = 11 ;
			}
		}

		//reset video
		if (SceneManager.GetActiveScene().name == "2DMoviePlay")
		{
			var video = GameObject.Find("VideoManager");
			var videoScale = video.transform.localScale;
			video.transform.localScale = videoScale * videoScreenScale;
		} else if (SceneManager.GetActiveScene().name == "3DMoviePlay") {
			var video = GameObject.Find("VideoLeft");
			var videoScale = video.transform.localScale;
			video.transform.localScale = videoScale * videoScreenScale ;
		}

		uiCanvas.SetActive (false);
		touchCanvas.SetActive (true);
    }

    /// <summary>
    /// Unlike enterSingle, this leaves canvases, layers and video scale as they are; VRModeBtn sets
    /// those when switching back from single mode.
    /// </summary>
    private void enterVR()
    {
        GlobalParameter.getInstance().SingleScreen = false;
        VRModeUtil.enterVRMode();
        VRModeUtil.changeGazeInputModuleStatus(true);
        VRModeUtil.changeCrossHairStatus(true);

        if (SceneManager.GetActiveScene().name == "360MoviePlay")
        {
            VRModeUtil.changeBufferingInfoStatus(true);
        }
    }
}
