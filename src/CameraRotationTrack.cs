using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Carries the view's direction over a scene change: once the new scene is up, its rig is
/// re-centred on where the head looks, so the new content opens in front of the user.
/// </summary>
public class CameraRotationTrack : MonoBehaviour
{
    private string scene;

    /// <summary>
    /// Called right after SceneManager.LoadScene(scene), which acts on the next frame: an object
    /// kept over the load waits for that scene, re-centres it and goes.
    /// </summary>
    public static void recordChangeScene(string scene)
    {
        GameObject go = new GameObject("CameraRotationTrack");
        DontDestroyOnLoad(go);
        go.AddComponent<CameraRotationTrack>().scene = scene;
    }

    void Update()
    {
        if (SceneManager.GetActiveScene().name != scene)
        {
            return;
        }
        // Scenes without the head rig have nothing to turn.
        if (GameObject.Find("VRCameraMain 1") != null)
        {
            CameraRotationUtil.recordYPivot();
        }
        Destroy(gameObject);
    }
}
