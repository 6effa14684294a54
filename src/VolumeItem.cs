using UnityEngine;

public class VolumeItem : SelectedUtil {

    private VolumePanelInit voPanel;
    private VolumeMute voMute;

    private Transform mainCamera;

    private float curSliderValue;

	private Ray ray;
	private RaycastHit hitInfo ;
    
    void Start()
    {
        selectedTime = 1.5f;
        voPanel = transform.parent.FindChild("VolumeItemPanel").GetComponent<VolumePanelInit>();
        voMute = transform.parent.FindChild("Silence").GetComponent<VolumeMute>();
    }

    public override void Todo()
    {
        int volumeIndex = getHitVolumeIndex();

        float newVolume = VolumeManager.VoValuePerItem * (volumeIndex + 1);
		// Below 0.1 becomes silence, and 15 or more is capped at 15, matching VolumeManager's
		// limits.
		if (newVolume < 0.1f) {
			VideoManagerGeter.Get().SetVolume(0.0f);
		} else if (newVolume >= 15.0f) {
			VideoManagerGeter.Get().SetVolume(15.0f);
		} else {
			VideoManagerGeter.Get().SetVolume(newVolume);
		}

        voPanel.initVolumePanel();
        voMute.UpdateVolumeSprite();
        GetReticle().fillAmount = 0;

        selected = true;
    }

    private int getHitVolumeIndex()
    {
        // Defaults to index 1 when nothing is hit, or when the hit object is not VolumeContainer,
        // giving 2 steps and volume 3.0.
        int retIndex = 1;
        Transform head = getHeadTransform();
		ray = new Ray(head.position, head.forward);
        if (Physics.Raycast(ray, out hitInfo))
        {
			Vector3 localPoint = hitInfo.transform.InverseTransformPoint(hitInfo.point);

            GameObject hitGo = hitInfo.transform.gameObject;
            if (hitGo.name == "VolumeContainer")
            {
                float totalLength = hitGo.GetComponent<RectTransform>().sizeDelta.x;
				// Divides local x by the width and adds 0.5, so a point at the local origin gives
				// 0.5 and one half a width to the right gives 1.0.
				curSliderValue = localPoint.x / totalLength + 0.5f;
                // Each tenth of the bar is one step: 0.47 gives index 4, so the volume becomes 1.5
                // × 5 = 7.5.
                retIndex = (int)(curSliderValue / 0.1);
            }
        }

        return retIndex;
    }

    private Transform getHeadTransform()
    {
        // The head transform is looked up once, along a device-specific path under "VRCameraMain
        // 1", and then cached.
        if (mainCamera == null)
        {
            if (SystemConfig.VRDevice.Cardboard == SystemConfig.CurrentVRDevice)
            {
                mainCamera = GameObject.Find("VRCameraMain 1").transform.FindChild("GVR").FindChild("MainCamera");
            }
            else if (SystemConfig.VRDevice.XiaoMi == SystemConfig.CurrentVRDevice)
            {
                mainCamera = GameObject.Find("VRCameraMain 1").transform.FindChild("MiCamera").FindChild("CenterEye");
            }
            else if (SystemConfig.VRDevice.Deepoon == SystemConfig.CurrentVRDevice)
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
