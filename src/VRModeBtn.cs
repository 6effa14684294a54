/*
 * Switches playback from single-screen touch mode back to VR mode when clicked. It reports the
 * mode being left, resets camera rotation, and turns on VR rendering, gaze input and the
 * crosshair. It moves scene objects onto VR layers and shrinks the video by the factor
 * VRModeSwitch uses to enlarge it. The resetter object, found by name, is hidden while this button
 * is enabled and shown again after the switch.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class VRModeBtn : MonoBehaviour
{
    [SerializeField]
    private GameObject touchCanvas;

    [SerializeField]
    private GameObject uiCanvas;

    private GameObject resetter;

    void OnEnable()
    {
        if (resetter == null)
        {
            resetter = GameObject.Find("Resetter");
        }

        if (resetter != null)
        {
            resetter.SetActive(false);
        }
    }

    public void OnVRModeClick()
    {
		// The report uses the mode before the switch, so it sends "single" when leaving
		// single-screen mode.
		string switchType = GlobalParameter.getInstance().SingleScreen ? "single" : "double";
		CommuInterface.reportScreenSwitch (switchType,SceneManager.GetActiveScene().name);
        CameraRotationUtil.adjustCameraRotation(false, 0, 0);

        GlobalParameter.getInstance().SingleScreen = false;
        VRModeUtil.enterVRMode();
        VRModeUtil.changeGazeInputModuleStatus(true);
        VRModeUtil.changeCrossHairStatus(true);

        if (SceneManager.GetActiveScene().name == "360MoviePlay") {
            VRModeUtil.changeBufferingInfoStatus(true);
        }

        if (SceneManager.GetActiveScene().name == "3DMoviePlay")
        {
            var obj = GameObject.Find("VideoLeft");
            obj.layer = 9;
        }

        string vType = CurrentMovie.getInstance().CurrentMv.type;
        if (vType == SystemConfig.VOD3603D)
        {
            if (SceneManager.GetActiveScene().name == "360MoviePlay")
            {
                var obj = GameObject.Find("test_sphere");
                obj.layer = 10;
            }
        }

        //reset video
        if (SceneManager.GetActiveScene().name == "2DMoviePlay")
        {
            var video = GameObject.Find("VideoManager");
            var videoScale = video.transform.localScale;
            // Dividing by videoScreenScale undoes the multiply in VRModeSwitch.enterSingle: a
            // local scale of 1 enlarged to 1.3 returns to 1.
            video.transform.localScale = videoScale / VRModeSwitch.videoScreenScale;
        } else if (SceneManager.GetActiveScene().name == "3DMoviePlay") {
			var video = GameObject.Find("VideoLeft");
            var videoScale = video.transform.localScale;
            video.transform.localScale = videoScale / VRModeSwitch.videoScreenScale ;
		}

        if (resetter != null)
        {
            resetter.SetActive(true);
        }

        touchCanvas.SetActive(false);
        uiCanvas.SetActive(true);

        CameraRotationUtil.recordXYPivot(0, 0);

        EventReporter.reportTouchMode(0);
    }

}
