using UnityEngine;
using System.Collections;
using TMPro;

public class ProgressSlider : SelectedUtil {
    private Transform mainCamera;

    private float curSliderValue;
    private Ray ray;
    private RaycastHit hitInfo;
    public TextMeshProUGUI textTargetSeekTime;
    /// <summary>
    /// The seek target, in the same units as Duration. It is recomputed every frame while the bar
    /// is targeted.
    /// </summary>
    private int seekPos;
    private bool inTarget;

    public void OnTarget()
    {
        if (!CurrentMovie.getInstance().DurationGeted || CurrentMovie.getInstance().NeedVIPAccount)
        {
            return;
        }

        if (PlayManager.existNetworkStatus())
        {
            return;
        }

		// Set before the coroutine starts; its loop runs until OutTarget clears the flag.
		inTarget = true;
        StartCoroutine(Refresh3DProgress());
        base.OnTarget();
    }

    public override void Todo()
    {
        // Seeks to the last position the ray loop computed.
        ScheduleView.SeekAndUpdateSlider(seekPos);
        GetReticle().fillAmount = 0;
        selected = true;
    }

    public void OutTarget()
    {
        inTarget = false;
        base.OutTarget();
    }

    /// <summary>
    /// Only a hit on the object named ProSliderContainer updates the values; a hit anywhere else
    /// leaves the previous seekPos.
    /// </summary>
    private void RefreshProgressValue()
    {
        Transform head = getHeadTransform();
        ray = new Ray(head.position, head.forward);

        if (Physics.Raycast(ray, out hitInfo))
        {
            Vector3 point = hitInfo.transform.InverseTransformPoint(hitInfo.point);

            if (hitInfo.transform.gameObject.name == "ProSliderContainer")
            {
                Vector2 sliderSize = hitInfo.transform.gameObject.GetComponent<RectTransform>().sizeDelta;

                // The + 0.5 maps a centered local x to 0 to 1. With width 800 and x = 200, 200 /
                // 800 + 0.5 = 0.75, and with Duration 3600 the seekPos becomes 2700.
                curSliderValue = point.x / sliderSize.x + 0.5f;
				textTargetSeekTime.transform.localPosition = new Vector3(point.x, textTargetSeekTime.transform.localPosition.y, textTargetSeekTime.transform.localPosition.z);
				if (!textTargetSeekTime.gameObject.activeSelf)
				{
					textTargetSeekTime.gameObject.SetActive (true);
				}
                seekPos = (int)(curSliderValue * CurrentMovie.getInstance().Duration);
                textTargetSeekTime.text = SecondFormat.format(seekPos);
            }
            
        }
    }

    
    /// <summary>
    /// Once inTarget drops, the loop ends and the time label is hidden.
    /// </summary>
    private IEnumerator Refresh3DProgress()
    {
        while (inTarget)
        {
            RefreshProgressValue();
            yield return new WaitForEndOfFrame();
        }
        textTargetSeekTime.transform.gameObject.SetActive(false);
    }

    /// <summary>
    /// Finds the camera for the current device setting on the first call and caches it. Each path
    /// throws if any object along it is missing.
    /// </summary>
    private Transform getHeadTransform()
    {
        if (mainCamera == null)
        {
            if (SystemConfig.CurrentVRDevice == SystemConfig.VRDevice.Cardboard)
            {
                mainCamera = GameObject.Find("VRCameraMain 1").transform.FindChild("GVR").FindChild("MainCamera");
            }
            else if (SystemConfig.CurrentVRDevice == SystemConfig.VRDevice.XiaoMi)
            {
                mainCamera = GameObject.Find("VRCameraMain 1").transform.FindChild("MiCamera").FindChild("CenterEye");
            }
            else if (SystemConfig.CurrentVRDevice == SystemConfig.VRDevice.Deepoon)
            {
                mainCamera = GameObject.Find("VRCameraMain 1").transform.FindChild("DpnCameraRig").FindChild("TrackingSpace").FindChild("CenterEyeAnchor");
            }
            else
            {
                mainCamera = GameObject.Find("VRCameraMain 1").transform.FindChild("OVRCameraRig").FindChild("TrackingSpace").FindChild("CenterEyeAnchor");
            }
        }

        return mainCamera;
    }
}
