/*
 * Once per second in VR mode, polls for QR code info. When the shared flag is set, it reloads the
 * scene for the current movie's type.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class QRCodeInfoChecker : MonoBehaviour {

    private float elapsed;

	void Update () 
    {
        elapsed += Time.deltaTime;
        if (elapsed > 1.0f)
        {
            elapsed = 0f;
            if (QRCodeInfoUtil.isInVRMode())
            {
                QRCodeInfoUtil.getQRCodeInfo();
                if (GlobalParameter.getInstance().ExistQRCodeInfoFlag)
                {
                    // The flag is cleared before the scene load, so the next poll does not load
                    // the scene again.
                    GlobalParameter.getInstance().ExistQRCodeInfoFlag = false;
                    string currentScene = SystemConfig.getScene(CurrentMovie.getInstance().CurrentMv.type);
                    SceneManager.LoadScene(currentScene);
                }
            }
        }
	}

}
