/*
 * Back button for the player. After two seconds of gaze it stores the playback position for
 * non-local movies, unloads the video manager and loads the Main scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PlayerExit : SelectedUtil {

	// Use this for initialization
	void Start () {
        selectedTime = 2f;
	}

    public void OnTarget()
    {
        base.OnTarget();
    }

    public void OutTarget()
    {
        base.OutTarget();
    }

    public override void Todo()
    {
        GetReticle().fillAmount = 0;
        Debug.Log("Back Button clicked");
        // An error while reading the position is only logged, so leaving the player still goes
        // ahead.
        try {
            int pos = VideoManagerGeter.Get().GetSeekPosition();
            // A position of 0 is not recorded, and neither is any position for a local movie.
            if (pos > 0 && !CurrentMovie.getInstance().IsLocalMv())
            {
                PlayRecorder.SetRecord(CurrentMovie.getInstance().CurrentMv.code, pos);
            }
        } catch (System.Exception e) {
            Debug.Log("when report log : " + e.Message);
        }

        // The video manager is unloaded before the scene switch, and recordChangeScene is given
        // the same target scene.
        VideoManagerGeter.UnLoad();
        SceneManager.LoadScene("Main");
        CameraRotationTrack.recordChangeScene("Main");
    }
}
