/*
 * Draws an on-screen quit button in the top-left corner on SELF_QUEST devices. It shows only in VR
 * mode or in the "Main" scene, and tapping it quits through QuitUtil.
 */
using UnityEngine;

public class SelfQuitBtn : MonoBehaviour
{
    private float screenW;
    private float screedH;
    private float quitWidth;
    private float quitHeight;

    [SerializeField]
    private Texture settings;

    # region Unity回调方法
    void Start()
    {
        screenW = Screen.width;
        screedH = Screen.height;


        // Both sizes scale with the screen width. At 1920 px the button is 100.8 by 76.8, at
        // offset (20.16, 19.2).
        quitWidth = screenW * 0.0525f;
        quitHeight = screenW * 0.04f;
    }
    #endregion

    void OnGUI()
    {
        if (SystemConfig.CurrentVRDevice == SystemConfig.VRDevice.SELF_QUEST)
        {
            if (GvrViewer.Instance.VRModeEnabled || UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Main")
            {
                if (GUI.Button(new Rect(quitWidth / 5.0f, quitHeight / 4.0f, quitWidth, quitHeight), settings))
                {
                    QuitUtil.QuitApp();
                }
            }
        }
    }
}
