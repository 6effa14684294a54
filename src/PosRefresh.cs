/*
 * Keeps this panel circling the viewer at a fixed radius, placed along the gaze reticle's heading
 * and tilted from the reticle's rotation. It updates once per frame in LateUpdate, only in the
 * 360MoviePlay scene and only for one VR device setting. The static enableRefresh and
 * disableRefresh methods find the instance through a fixed scene path and toggle it.
 */
using UnityEngine;
using System;
using UnityEngine.SceneManagement;


public class PosRefresh : MonoBehaviour
{
    /// <summary>
    /// Cleared at the start of each frame in Update; LateUpdate skips the frame whenever it is set.
    /// </summary>
    private bool updated;

    private Transform crossHair;
    /// <summary>
    /// The starting z position, used as the radius of the circle.
    /// </summary>
    private float xz;

    public bool couldRefresh = true;

    /// <summary>
    /// Only a missing component is checked; the lookup chain throws if UICanvas or any child on the
    /// path is missing.
    /// </summary>
    public static void enableRefresh()
    {
        PosRefresh posR = GameObject.Find("UICanvas").transform.FindChild("InfoPanel").FindChild("BrokenNetwork").GetComponent<PosRefresh>();
        if (posR != null)
        {
            posR.couldRefresh = true;
        }
    }

    public static void disableRefresh()
    {
        PosRefresh posR = GameObject.Find("UICanvas").transform.FindChild("InfoPanel").FindChild("BrokenNetwork").GetComponent<PosRefresh>();
        if (posR)
        {
            posR.couldRefresh = false;
        }
    }

    // Use this for initialization
    void Start()
    {
        xz = transform.position.z;
        // On other device settings the object is deactivated, which stops both Update and
        // LateUpdate.
        if (SystemConfig.CurrentVRDevice != SystemConfig.VRDevice.Cardboard)
        {
            gameObject.SetActive(false);
        }

        // Outside the playback scene only this component is removed; the object itself stays.
        if (SceneManager.GetActiveScene().name != "360MoviePlay")
        {
            Destroy(transform.GetComponent<PosRefresh>());
        }
    }

    void Update()
    {
        updated = false;
    }

    void LateUpdate()
    {
        if (updated || !couldRefresh)
        {
            return;
        }

        if (crossHair == null)
        {
            crossHair = GameObject.Find("VRCameraMain 1").transform.FindChild("GVR").FindChild("MainCamera").FindChild("CrossHair").FindChild("GvrReticle");
        }

        if (crossHair != null)
        {
            // Turns the heading into a point on a circle of radius xz. At a heading of 90 degrees,
            // sin gives 1 and cos gives 0, so the panel sits at x = xz, z = 0. At a heading of 0
            // it sits at z = xz.
            float newY = crossHair.rotation.eulerAngles.y;
            Vector3 pos = transform.position;

            float xValue = (float)Math.Sin(Math.PI * newY / 180);
            float zValue = (float)Math.Cos(Math.PI * newY / 180);

            pos.x = xValue * xz;
            pos.z = zValue * xz;
            transform.position = pos;


            Vector3 euler = crossHair.rotation.eulerAngles;
            // Copies the reticle's rotation and lowers its x angle by 20 degrees.
            euler.x = euler.x - 20;
            Quaternion r = transform.rotation;
            r.eulerAngles = euler;
            transform.rotation = r;
        }
    }
}
