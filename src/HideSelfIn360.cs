using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Disables its own object in the 360° playback scene; in other scenes it does nothing.
/// </summary>
public class HideSelfIn360 : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        if (SceneManager.GetActiveScene().name == "360MoviePlay")
        {
            this.gameObject.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
