using UnityEngine;

/// <summary>
/// Moves the "VRCameraMain 1" rig back for the far lock and forward for the near lock, and home
/// again on unlock.
/// </summary>
public class CameraPosUtil
{
    private static float farOffset = -1.5f;
    private static float nearOffset = 0.5f;

    private static bool moved = false;
    private static Vector3 homePosition;

    public static void changeCameraPosWhenLock(bool far)
    {
        Transform rig = GameObject.Find("VRCameraMain 1").transform;
        // The home position is taken once, before the first move.
        if (!moved)
        {
            homePosition = rig.localPosition;
            moved = true;
        }
        Vector3 pos = homePosition;
        pos.z += far ? farOffset : nearOffset;
        rig.localPosition = pos;
    }

    public static void resetCameraPosWhenUnlock()
    {
        if (moved)
        {
            GameObject.Find("VRCameraMain 1").transform.localPosition = homePosition;
            moved = false;
        }
    }
}
