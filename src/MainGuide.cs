/*
 * Shows a one-time help overlay. If no marker file exists in persistent storage, it creates one,
 * dims this object's Image and shows the text and image children, and autoHide clears them after
 * 3.5 seconds. If the marker already exists, the overlay hides at once.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using UnityEngine.UI;

public class MainGuide : MonoBehaviour {
    [SerializeField]
    Transform text, image;
	// Use this for initialization
	void Start () {
        try
        {
            FileInfo f = new FileInfo(Application.persistentDataPath + "/MainGuideHlep.TXT");
            if (!f.Exists)
            {
                f.Create().Close();
                // Alpha uses integer math: 255 * 3 / 5 = 153, about 60% opaque.
                transform.GetComponent<Image>().color = new Color32(0,0,0,255 * 3/5);
                text.gameObject.SetActive(true);
                image.gameObject.SetActive(true);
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

	private IEnumerator autoHide()
	{
		yield return new WaitForSeconds(3.5f);
        text.gameObject.SetActive(false);
        image.gameObject.SetActive(false);
        gameObject.SetActive(false);
    }
}
