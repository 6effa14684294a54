/*
 * On each enable, shows a one-time touch guide. When its marker file is missing, it creates the
 * file and shows the image child on gyro-capable devices, or a dimmed backdrop with the tip child
 * otherwise, then hides after 3.5 seconds. OnDisable resets both children and clears the backdrop,
 * so a later enable starts blank.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using UnityEngine.UI;

public class TouchMainGuide : MonoBehaviour {

    [SerializeField]
    Transform image, tip;
    void OnEnable () {
        try
        {
        // TouchMoveGuide checks this same file, so whichever guide enables first consumes the
        // single showing.
        FileInfo f = new FileInfo(Application.persistentDataPath + "/TouchMainGuideHelp.TXT");
            if (!f.Exists)
            {
                f.Create().Close();
                if (CommuInterface.supportGyro()) {

                    image.gameObject.SetActive(true);
                }
                else
                {
                    transform.GetComponent<Image>().color = new Color32(0,0,0,255 * 3/5);
                    tip.gameObject.SetActive(true);
                }
                StartCoroutine(autoHide());
            }
            else
            {
                gameObject.SetActive(false);
            }
        }
        catch (System.Exception e)
        {
            }
	}
    void OnDisable()
    {
            tip.gameObject.SetActive(false);
            image.gameObject.SetActive(false);
            transform.GetComponent<Image>().color = new Color32(0,0,0,0);
    }
    private IEnumerator autoHide()
    {
        yield return new WaitForSeconds(3.5f);
        tip.gameObject.SetActive(false);
        image.gameObject.SetActive(false);
        gameObject.SetActive(false);
    }
}
