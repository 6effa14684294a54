using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Carries the view's direction over a scene change: once the new scene is up, its rig is
/// re-centred on where the head looks, so the new content opens in front of the user.
/// </summary>
public class CameraRotationTrack : MonoBehaviour
{
    private static CameraRotationTrack tracker;
    private static string nextScene;

    /// <summary>
    /// Called right after SceneManager.LoadScene(scene).
    /// </summary>
    public static void recordChangeScene(string scene)
    {
        nextScene = scene;
        if (tracker == null)
        {
            GameObject go = new GameObject("CameraRotationTrack");
            DontDestroyOnLoad(go);
            tracker = go.AddComponent<CameraRotationTrack>();
        }
    }

    void Update()
    {
        if (nextScene == null || SceneManager.GetActiveScene().name != nextScene)
        {
            return;
        }
        nextScene = null;
        // Scenes without the head rig have nothing to turn.
        if (GameObject.Find("VRCameraMain 1") != null)
        {
            CameraRotationUtil.recordYPivot();
        }
    }
}
