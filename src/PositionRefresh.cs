/*
 * Keeps this object on a horizontal circle around the world origin that follows the reticle's yaw
 * with a dead zone, and turns it to match the reticle's rotation plus a pitch offset. Start
 * records the radius and disables the object unless the device is SELF_QUEST. LateUpdate does the
 * work each frame, after the reticle has moved.
 */
using UnityEngine;
using System;

public class PositionRefresh : MonoBehaviour
{
    public float offsetLeftRight;
    public float offsetTopBottom = -20;
    public float thresholdLeftRight;

    private bool updated = false;
    private Transform crossHair;
    /// <summary>
    /// The starting z position, used as the circle's radius for both x and z.
    /// </summary>
    private float xz;
    /// <summary>
    /// The yaw the object follows. It moves only once the reticle turns more than
    /// thresholdLeftRight past it.
    /// </summary>
    private float mEulerY;

	void Start()
	{
		xz = transform.position.z;

        if (SystemConfig.CurrentVRDevice != SystemConfig.VRDevice.SELF_QUEST)
        {
            gameObject.SetActive(false);
        }
    }

    void Update () 
	{
        // Clears the flag at the start of every frame, so LateUpdate's early return applies only
        // within one frame.
        updated = false;
    }

    void LateUpdate()
    {
        if (updated)
            return;

        if (crossHair == null)
        {
            crossHair = GameObject.Find("VRCameraMain 1").transform.FindChild("GVR").FindChild("MainCamera").FindChild("CrossHair").FindChild("GvrReticle");
            // Seeding with the reticle's current yaw makes the first delta zero, so the object
            // does not jump on the first frame.
            mEulerY = crossHair.rotation.eulerAngles.y;
        }

        if (crossHair != null)
        {
            float deltaY = crossHair.rotation.eulerAngles.y - mEulerY;
            // Wraps the difference into -180..180. For example, reticle 10 and followed yaw 350
            // give -340, which becomes 20.
            deltaY = deltaY < -180 ? deltaY + 360 : deltaY;
            deltaY = deltaY > 180 ? deltaY - 360 : deltaY;

            // Dead zone example: with threshold 30 and delta 50, delta becomes 20, so the followed
            // yaw stays exactly 30 behind the reticle.
            if (deltaY < -thresholdLeftRight)
            {
                deltaY += thresholdLeftRight;
            }
            else if (deltaY > thresholdLeftRight)
            {
                deltaY -= thresholdLeftRight;
            }
            else
            {
                deltaY = 0;
            }

            mEulerY += deltaY;
            var y = mEulerY + offsetLeftRight;
            var v3Pos = this.transform.position;
            // At y = 90, sin is 1 and cos is 0, which places the object at x = radius, z = 0.
            float xPos = (float)Math.Sin(Math.PI * y / 180);
            float zPos = (float)Math.Cos(Math.PI * y / 180);

            v3Pos.x = xPos * xz;
            v3Pos.z = zPos * xz;

            this.transform.position = v3Pos;

            Vector3 rotationVector = crossHair.rotation.eulerAngles;
            rotationVector.x = rotationVector.x + offsetTopBottom;
            Quaternion quaternion = this.transform.rotation;
            quaternion.eulerAngles = rotationVector;

            this.transform.rotation = quaternion;
        }
    }
}
