using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Polls about once a second. When QR info has arrived in VR mode, it reloads the scene for the
/// current movie's type.
/// </summary>
public class QRCodeInfoChecker : MonoBehaviour {

    private float interval;

	void Update () 
    {
        interval += Time.deltaTime;
        if (interval > 1.0f)
        {
            interval = 0f;
            if (QRCodeInfoUtil.isInVRMode())
            {
                QRCodeInfoUtil.getQRCodeInfo();
                if (GlobalParameter.getInstance().ExistQRCodeInfoFlag)
                {
                    // The flag is cleared before the load, so one arrival triggers a single
                    // reload.
                    GlobalParameter.getInstance().ExistQRCodeInfoFlag = false;
                    string currentScene = SystemConfig.getScene(CurrentMovie.getInstance().CurrentMv.type);
                    SceneManager.LoadScene(currentScene);
                }
            }
        }
	}

}
