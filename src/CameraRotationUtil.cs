using UnityEngine;

/// <summary>
/// Turns the "VRCameraMain 1" rig so that a recorded head direction (the pivot) faces the content,
/// and works out the crosshair's rotation while the view is locked.
/// </summary>
public class CameraRotationUtil
{
    // Held on the crosshair by LockRotation while the view is locked.
    public static Quaternion fixed_rotation = Quaternion.identity;

    // Head angles (pitch, yaw) taken as straight ahead.
    private static float pivotX;
    private static float pivotY;

    private static Transform getRig()
    {
        return GameObject.Find("VRCameraMain 1").transform;
    }

    private static Transform getHead()
    {
        return getRig().FindChild("GVR").FindChild("MainCamera");
    }

    /// <summary>
    /// With limit, the crosshair turns from the head back towards the content, which the rig has
    /// turned by the pivot, but no further than x degrees up or down and y degrees left or right;
    /// without, it is straight ahead again.
    /// </summary>
    public static void adjustCameraRotation(bool limit, float x, float y)
    {
        Vector3 angles = Vector3.zero;
        if (limit)
        {
            Vector3 head = getHead().localRotation.eulerAngles;
            angles.x = clamp(pivotX - head.x, x);
            angles.y = clamp(pivotY - head.y, y);
        }
        Quaternion rotation = Quaternion.identity;
        rotation.eulerAngles = angles;
        fixed_rotation = rotation;
    }

    /// <summary>
    /// Takes (x, y) as straight ahead and turns the rig to match; (0, 0) puts it back.
    /// </summary>
    public static void recordXYPivot(float x, float y)
    {
        pivotX = x;
        pivotY = y;
        Quaternion rotation = Quaternion.identity;
        rotation.eulerAngles = new Vector3(-x, -y, 0);
        getRig().localRotation = rotation;
    }

    /// <summary>
    /// Re-centres the view on where the head now looks, left or right.
    /// </summary>
    public static void recordYPivot()
    {
        recordXYPivot(pivotX, getHead().localRotation.eulerAngles.y);
    }

    // The angle in -180..180, kept within -limit..limit.
    private static float clamp(float angle, float limit)
    {
        angle %= 360f;
        if (angle > 180f) angle -= 360f;
        if (angle < -180f) angle += 360f;
        if (angle > limit) return limit;
        if (angle < -limit) return -limit;
        return angle;
    }
}
