/*
 * Chooses which of three panels to show in the assist view. The guide is shown while the marker
 * file in persistent storage is missing; otherwise a success or fail panel is shown, depending on
 * GlobalVRAssist.AssistAlive. The choice is made again on each enable and whenever reloadVRAssist
 * is called, and all three panels are hidden on disable.
 */
using UnityEngine;
using System.IO;

public class VRAssist : MonoBehaviour {
    public Transform guide;
    public Transform success;
    public Transform fail;

    void OnEnable()
    {
        reloadVRAssist();

    }

    public void reloadVRAssist()
    {
        Debug.Log("reloadVRAssist: " + GlobalVRAssist.getInstance().AssistAlive);
        FileInfo helpFile = new FileInfo(Application.persistentDataPath + "/VRGUIDE_HELP.TXT");
        if (!helpFile.Exists)
        {
            this.guide.gameObject.SetActive(true);
            this.success.gameObject.SetActive(false);
            this.fail.gameObject.SetActive(false);
        }else if (GlobalVRAssist.getInstance().AssistAlive)
        {
            this.guide.gameObject.SetActive(false);
            this.success.gameObject.SetActive(false);
            this.success.gameObject.SetActive(true);
            this.fail.gameObject.SetActive(false);
        }
        else
        {
            this.guide.gameObject.SetActive(false);
            this.fail.gameObject.SetActive(true);
            this.success.gameObject.SetActive(false);
        }
    }

    void OnDisable()
    {
        this.success.gameObject.SetActive(false);
        this.fail.gameObject.SetActive(false);
        this.guide.gameObject.SetActive(false);
    }

}
