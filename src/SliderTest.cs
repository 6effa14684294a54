/*
 * A gaze-driven seek preview for a slider. While the reticle is on the slider, a coroutine
 * raycasts from the head camera every frame. When the ray hits the seek bar, it converts the hit
 * point into a 0..1 value and moves and updates a label. OutTarget ends the loop, and the
 * coroutine then hides the label.
 */
using UnityEngine;
using System.Collections;

public class SliderTest : SelectedUtil {

    Transform mainCamera;
    private float curSliderValue = 0f;
    Ray ray;
    RaycastHit hitInfo;
    public UnityEngine.UI.Text textTargetSeekTime;
    bool inTarget = false;

    public SliderTest() { }

    public void OnTarget()
    {
        inTarget = true;
        textTargetSeekTime.transform.gameObject.SetActive(true);
        StartCoroutine(Refresh3DProgress());
        base.OnTarget();
        Debug.Log("OnTarget in slider test");
    }

    override public void Todo()
    {

        GetReticle().fillAmount = 0;
        Debug.Log("todo in slider test");
        // Marks the slider as selected through the inherited flag, after the reticle fill is
        // reset.
        selected = true;
    }

    public void OutTarget()
    {
        // The coroutine checks this flag once per frame, so it exits after at most one more
        // refresh.
        inTarget = false;
        base.OutTarget();
        Debug.Log("OutTarget in slider test");
    }


    void RefreshProgressValue()
    {
        Transform headTransform = getHeadTransform();
        ray = new Ray(headTransform.position, headTransform.forward);
        if (Physics.Raycast(ray, out hitInfo))
        {
            // The hit point in the seek bar's own local space, where x runs across the bar.
            var localPos = hitInfo.transform.InverseTransformPoint(hitInfo.point);

            if (hitInfo.transform.gameObject.name == "sliderVideoSeekBar")
            {
                // Adding 0.5 maps a centred local x of plus or minus half the width onto 0..1.
                float width = hitInfo.transform.gameObject.GetComponent<RectTransform>().sizeDelta.x;
                // Example: width 400 and local x 100 give 0.25 + 0.5 = 0.75.
                curSliderValue = ((localPos.x / width) + 0.5f);
                // Only x follows the gaze, so the label slides along the bar and keeps its own y
                // and z.
                textTargetSeekTime.transform.localPosition = new Vector3(localPos.x, textTargetSeekTime.transform.localPosition.y, textTargetSeekTime.transform.localPosition.z);

                if (!textTargetSeekTime.gameObject.activeSelf)
                {
                    textTargetSeekTime.gameObject.SetActive(true);
                }
                textTargetSeekTime.text = curSliderValue+ "";
            }
        }
    }

    IEnumerator Refresh3DProgress()
    {
        while (inTarget)
        {
            RefreshProgressValue();
            yield return new WaitForEndOfFrame();
        }
        // Reached only once inTarget is false, so the label stays visible for the whole gaze.
        textTargetSeekTime.transform.gameObject.SetActive(false);
    }


    Transform getHeadTransform()
    {
        // The camera is looked up by hierarchy path once and then cached.
        if (mainCamera == null)
        {
            mainCamera = GameObject.Find("VRCameraMain 1").transform.FindChild("GVR").FindChild("MainCamera");
        }
        return mainCamera;
    }
}
