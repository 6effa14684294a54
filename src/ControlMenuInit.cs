using UnityEngine;
using System.Collections.Generic;
using TMPro;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ControlMenuInit : MonoBehaviour
{

    [SerializeField]
    private List<ControlMenu> items;
    /// <summary>
    /// Defaults to 0, which matches item 0 being brightened in Start.
    /// </summary>
    private int selectedIndex;
	// Use this for initialization
	void Start () {
        // The list must hold at least three entries, because items 0 to 2 are indexed directly.
        items[0].menuType = ControlMenu.MenuType.VOLUMEMENU;
        items[0].index = 0;

        items[1].menuType = ControlMenu.MenuType.QXDMENU;
        items[1].index = 1;

        items[2].menuType = ControlMenu.MenuType.EPISODEMENU;
        items[2].index = 2;

        if (CurrentMovie.getInstance().isEpisode())
        {
            items[2].transform.gameObject.SetActive(true);
        }
        else
        {
            items[2].transform.gameObject.SetActive(false);
        }

        if (CurrentMovie.getInstance().IsLocalMv())
        {
            items[1].menuType = ControlMenu.MenuType.VIDEOMENU;
            items[1].transform.Find("TextMeshPro Text").GetComponent<TextMeshProUGUI>().text = "视频类型";
        }

        GameObject go = items[0].transform.Find("TextMeshPro Text").gameObject;
        Color c = go.GetComponent<TextMeshProUGUI>().color;
        c.a = 1F;
        go.GetComponent<TextMeshProUGUI>().color = c;
	}


    public Transform getPreTransform()
    {
        return items[selectedIndex].transform;
    }


    public void SetSelectedIndex(int index)
    {
        this.selectedIndex = index;
    }
}
