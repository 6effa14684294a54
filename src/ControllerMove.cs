/*
 * In the 360 scene, keeps the control panel in front of the main camera. It orbits the panel
 * around the vertical axis at a fixed radius. Update records whether the "more" child is shown.
 * LateUpdate leaves the panel in place while it is, otherwise it moves and rotates the panel to
 * follow the camera's yaw.
 */
using UnityEngine;
using System;

public class ControllerMove : MonoBehaviour
{
    Transform more;
    bool moreShown;
    Transform mainCamera;
    /// <summary>
    /// The starting z position, used as the orbit radius.
    /// </summary>
    float xz;

    // Use this for initialization
    void Start()
    {
        xz = transform.position.z;
        more = transform.FindChild("Container_new").FindChild("more");
    }

    // Update is called once per frame
    void Update()
    {
        if (more.gameObject.activeInHierarchy)
        {
            moreShown = true;
        }
        else {
            moreShown = false;
        }
    }

    void LateUpdate()
    {
        if (moreShown)
        {
            return;
        }

        if (mainCamera == null)
        {
            mainCamera = GameObject.Find("VRCameraMain 1").transform.FindChild("GVR").FindChild("MainCamera");
        }

        if (mainCamera != null)
        {
            float angle = mainCamera.rotation.eulerAngles.y;
            Vector3 pos = this.transform.position;
            /* 计算场景内X、Z坐标 */
            float x = (float)Math.Sin(Math.PI * angle / 180);
            float z = (float)Math.Cos(Math.PI * angle / 180);
            pos.x = x * xz;
            pos.z = z * xz;
            transform.position = pos;

            // All of the camera's Euler angles are copied, so the panel also follows the camera's
            // pitch and roll while facing the viewer.
            Vector3 vector = mainCamera.rotation.eulerAngles;
            Quaternion rotation = this.transform.rotation;
            rotation.eulerAngles = vector;
            this.transform.rotation = rotation;
        }
    }
}
