/*
 * Draws a square settings button in the bottom-left corner whose click calls a static Java method
 * to open a settings activity. SettingInfo is a plain holder for three strings, each empty by
 * default.
 */
using UnityEngine;


/// <summary>  
/// 基本设置信息类  
/// </summary>  
class SettingInfo
{
    public string name = string.Empty;
    public string type = string.Empty;
    public string url = string.Empty;
}

public class SelfSettingsBtn : MonoBehaviour
{
    [SerializeField]
    Texture settings;

    private float screenW;
    private float screedH;
    private float settingsWidth;
    GUIStyle btnStyle;

    void Start()
    {
        screenW = Screen.width;
        screedH = Screen.height;
        // At 1920 px wide the button is 120 px square, placed at x = 15 and y = screen height
        // minus 120.
        settingsWidth = screenW * 0.0625f;
    }

    void OnGUI()
    {
        if (btnStyle == null)
        {
            // GetStyle returns the skin's shared "button" style, so the font size and cleared
            // backgrounds also apply to other GUI.Button calls that use the default skin.
            btnStyle = GUI.skin.GetStyle("button");
            btnStyle.fontSize = (int)(screenW / 1920.0f * 36);
        }
        // The backgrounds are cleared on every draw, so only the texture shows, with no box, in
        // any button state.
        btnStyle.normal.background = null;       //设置背景填充  
        btnStyle.hover.background = null;
        btnStyle.active.background = null;

        if (GUI.Button(new Rect(settingsWidth / 8f, screedH - settingsWidth, settingsWidth, settingsWidth), settings))
        {
            OnClick();
        }
    }

    public void OnClick()
    {
        Debug.Log("test: setting click");
        // The using block disposes the Java class reference after the call. AndroidJavaClass works
        // only in an Android player.
        using (AndroidJavaClass jc = new AndroidJavaClass("com.gardario.vrcinema.util.GoogleUnityActivityHelper"))
        {
            jc.CallStatic("startSettingActivity");
        }
    }
}
