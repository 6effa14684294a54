using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

public class ControlMenu : SelectedUtil
{

    public int index;
    public enum MenuType
    {
        /// <summary>
        /// ControlMenuInit assigns the first three types by list position and may switch item 1 to
        /// VIDEOMENU.
        /// </summary>
        VOLUMEMENU = 0, QXDMENU = 1, EPISODEMENU = 2, VIDEOMENU = 3
    }

    public MenuType menuType;

    [SerializeField]
    private GameObject volumePanel;
    [SerializeField]
    private GameObject qxdPanel;
    [SerializeField]
    private GameObject episodePanel;
    [SerializeField]
    private GameObject videoTypePanel;

    [SerializeField]
    private GameObject currentImage;
    [SerializeField]
    private GameObject otherImage1;
    [SerializeField]
    private GameObject otherImage2;


    public void OnTarget()
    {
        // When existNetworkStatus returns true the method returns at once, so neither the
        // highlight nor base.OnTarget runs.
        if (PlayManager.existNetworkStatus())
        {
            return;
        }

        if (OnTargetPrepare())
        {
            GameObject go = transform.Find("TextMeshPro Text").gameObject;
            Color c = go.GetComponent<TextMeshProUGUI>().color;
            c.a = 1F;
            go.GetComponent<TextMeshProUGUI>().color = c;
            base.OnTarget();
        }
    }



    public void OutTarget()
    {
        // An entry whose panel is open keeps its full-alpha label, so the open menu stays marked
        // after the target moves away; base.OutTarget runs in both cases.
        if (!isPanelOpen())
        {
            GameObject go = transform.Find("TextMeshPro Text").gameObject;
            Color c = go.GetComponent<TextMeshProUGUI>().color;
            c.a = 0.6F;
            go.GetComponent<TextMeshProUGUI>().color = c;
        }
        base.OutTarget();
    }



    /// <summary>
    /// 按钮选中先决条件,符合条件返回true,不符合false
    /// </summary>
    /// <returns></returns>
    public override bool OnTargetPrepare()
    {
        // Refuses selection while this entry's panel is already visible. QXDMENU also refuses when
        // the current movie needs a VIP account. Any other value falls through to true.
        if (menuType == MenuType.VOLUMEMENU)
        {
            if (volumePanel.activeSelf)
            {
                return false;
            }
        }
        else if (menuType == MenuType.QXDMENU)
        {
            if (qxdPanel.activeSelf || CurrentMovie.getInstance().NeedVIPAccount)
            {
                return false;
            }
        }
        else if (menuType == MenuType.EPISODEMENU)
        {
            if (episodePanel.activeSelf)
            {
                return false;
            }
        }
        else if (menuType == MenuType.VIDEOMENU)
        {
            if (videoTypePanel.activeSelf)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Same branches as OnTargetPrepare but without the VIP check; only OutTarget uses it.
    /// </summary>
    private bool isPanelOpen()
    {
        if (menuType == MenuType.VOLUMEMENU)
        {
            if (volumePanel.activeSelf)
            {
                return true;
            }
        }
        else if (menuType == MenuType.QXDMENU)
        {
            if (qxdPanel.activeSelf)
            {
                return true;
            }
        }
        else if (menuType == MenuType.EPISODEMENU)
        {
            if (episodePanel.activeSelf)
            {
                return true;
            }
        }
        else if (menuType == MenuType.VIDEOMENU)
        {
            if (videoTypePanel.activeSelf)
            {
                return true;
            }
        }
        return false;
    }


    public override void Todo()
    {
        ControlMenuInit cmi = transform.parent.GetComponent<ControlMenuInit>();
        GameObject go = cmi.getPreTransform().Find("TextMeshPro Text").gameObject;
        Color c = go.GetComponent<TextMeshProUGUI>().color;
        c.a = 0.6F;
        go.GetComponent<TextMeshProUGUI>().color = c;
        cmi.SetSelectedIndex(index);

        // Exactly one panel ends up active, so opening one closes whichever other panel was open.
        volumePanel.SetActive(menuType == MenuType.VOLUMEMENU);
        qxdPanel.SetActive(menuType == MenuType.QXDMENU);
        episodePanel.SetActive(menuType == MenuType.EPISODEMENU);
        videoTypePanel.SetActive(menuType == MenuType.VIDEOMENU);
        currentImage.SetActive(true);
        otherImage1.SetActive(false);
        otherImage2.SetActive(false);
    }
}
