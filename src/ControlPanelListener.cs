/*
 * Shows and hides the playback control container. Start picks "Container_new" and adds
 * ControllerMove in the 360 scene, otherwise it uses "Container". It also hides the "Lock" child
 * on non-Cardboard devices. Update hides the container once, after the video has been PLAYING for
 * firstDelay seconds. Show and Hide set the control flag, and Hide waits 3 seconds before hiding.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ControlPanelListener : MonoBehaviour
{
	/// <summary>
	/// Static, so it is shared by all instances. When it is true during the first phase, the delay
	/// becomes 12 seconds instead of 5. It is cleared after the first auto-hide.
	/// </summary>
	public static bool ShowHelpTip = false;
	float firstDelay = 5;
    float dtime;
    /// <summary>
    /// True until the first auto-hide. Until then Show and delayHide leave the container alone.
    /// </summary>
    bool first = true;
    /// <summary>
    /// True since the last Show. hideItems does nothing while it is set.
    /// </summary>
    bool control = false;

    Transform container;

	public Transform title;

    // Use this for initialization
    void Start()
    {
        if (SceneManager.GetActiveScene().name == "360MoviePlay")
        {
            container = transform.FindChild("Container_new");
            this.gameObject.AddComponent<ControllerMove>();
        }
        else
        {
            container = transform.FindChild("Container");
            //自由看安装sdk后需要隐藏锁住的按钮
            if (SystemConfig.CurrentVRDevice != SystemConfig.VRDevice.Cardboard)
            {
                container.FindChild("Lock").gameObject.SetActive(false);
            }
        }
        container.gameObject.SetActive(true);

        if ( SystemConfig.CurrentVRDevice != SystemConfig.VRDevice.Cardboard )
        {
            transform.FindChild("Container").FindChild("Lock").gameObject.SetActive(false);
        }

    }


    void Update()
    {
		if (first == true)
        {
            if (ShowHelpTip == true)
            {
                firstDelay = 12;
            }

			// dtime grows only on frames where the state string equals "PLAYING", so paused time
			// does not count. Example: with firstDelay 5 at 60 frames per second, the hide happens
			// after about 300 playing frames.
			if (VideoManagerGeter.Get().GetCurrentState().ToString ().Equals ("PLAYING")) {//视频第一次启动5s后或提示结束后隐藏控制面板
                dtime += Time.deltaTime;

                if (dtime >= firstDelay)
                {
                    first = false;
                    dtime = 0;
                    hideItems();
                    ShowHelpTip = false;
                }
            }
        }
    }

    public void Hide()
    {
        control = false;
        StartCoroutine(delayHide());
    }

    IEnumerator delayHide()
    {
        yield return new WaitForSeconds(3F);
        // Checked again after the wait: a Show during those 3 seconds sets control and cancels
        // this hide.
        if (!first && !control)
        {
            hideItems();

        }
    }

    private void hideItems()
    {
        if (!control)
        {
            container.gameObject.SetActive(false);
            if (title != null)
            {
                title.gameObject.SetActive(false);
            }
        }
    }

    public void Show()
    {
        control = true;
        // Before the first auto-hide the container is already shown, so Show only sets control,
        // and that keeps the auto-hide from firing.
        if (!first)
        {
            container.gameObject.SetActive(true);
            if (title != null)
            {
                title.gameObject.SetActive(true);
            }
        }
    }

}
