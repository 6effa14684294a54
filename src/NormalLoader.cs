using UnityEngine.SceneManagement;

/// <summary>
/// Leaves the guide for the main scene.
/// </summary>
public class NormalLoader
{
    public static void LoadMainScence()
    {
        // The guide's video player goes with its scene.
        VideoManagerGeter.UnLoad();
        SceneManager.LoadScene("Main");
        CameraRotationTrack.recordChangeScene("Main");
    }
}
