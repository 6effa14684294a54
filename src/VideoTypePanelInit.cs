/*
 * Fills the video-type buttons with their descriptions and indexes. It highlights the button whose
 * type matches the current movie's type by giving it full text alpha and the chosen background.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class VideoTypePanelInit : MonoBehaviour {
    [SerializeField]
    private List<VideoTypeTrigger> items;

	private int selectedIndex;

    void Start () {
        int i = 0;
        foreach (var item in items) {
            item.gameObject.SetActive(true);
            item.index = i;
            item.transform.GetComponentInChildren<TMPro.TextMeshProUGUI>().text = SystemConfig.getVideoDescByIndex(i);
            // If no type matches, selectedIndex stays 0, so getPreTransform returns the first
            // item.
            if (SystemConfig.getVideoTypeByIndex(i) == CurrentMovie.getInstance().CurrentMv.type) {
                selectedIndex = i;
                var text = item.transform.Find("TextMeshPro Text").gameObject;
                Color textColor = text.GetComponent<TMPro.TextMeshProUGUI>().color;
                textColor.a = 1.0f;
                text.GetComponent<TMPro.TextMeshProUGUI>().color = textColor;
                item.transform.GetComponent<UnityEngine.UI.Image>().overrideSprite = Resources.Load<Sprite>("Texture/NewPlay/qxd/bg_chosen");
            } 

            i++;
        }
    }

	public Transform getPreTransform() {
		return items[selectedIndex].transform;
	}

    /// <summary>
    /// Only moves the index; the highlight drawn in Start is left unchanged.
    /// </summary>
    public void SetSelectedIndex(int index) {
        selectedIndex = index;
    }
}
