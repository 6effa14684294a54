using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// The player's quality panel: binds its items to the current movie's qualities each time it opens
/// and marks the one playing.
/// </summary>
public class QxdPanelInit : MonoBehaviour
{
    [SerializeField]
    private List<QxdItem> items;

    private int selectedIndex;

    void OnEnable()
    {
        int count = CurrentMovie.getInstance().QxdCount;
        selectedIndex = CurrentMovie.getInstance().SelectedIndex;
        if (selectedIndex < 0)
        {
            selectedIndex = 0;
        }
        for (int i = 0; i < items.Count; i++)
        {
            QxdItem item = items[i];
            // Items past the qualities on offer are hidden and unbound.
            if (i >= count)
            {
                item.bitRateIndex = -1;
                item.gameObject.SetActive(false);
                continue;
            }
            item.gameObject.SetActive(true);
            item.bitRateIndex = i;
            TextMeshProUGUI text = item.transform.Find("TextMeshPro Text").GetComponent<TextMeshProUGUI>();
            text.text = CurrentMovie.getInstance().getPlayRateDescByIdx(i);
            Color textColor = text.color;
            if (i == selectedIndex)
            {
                textColor.a = 1f;
                item.GetComponent<Image>().overrideSprite = Resources.Load<Sprite>("Texture/NewMedia/bg_chosen");
            }
            else
            {
                textColor.a = 0.6f;
                item.GetComponent<Image>().overrideSprite = Resources.Load<Sprite>("Texture/NewMedia/bg_normal");
            }
            text.color = textColor;
        }
    }

    /// <summary>
    /// The item of the quality playing, which QxdItem restores to normal before another is chosen.
    /// </summary>
    public Transform getPreTransform()
    {
        return items[selectedIndex].transform;
    }

    public void SetSelectedIndex(int index)
    {
        selectedIndex = index;
    }
}
