/*
 * Builds the sort menu each time the object is enabled, from the sort options of the current tab's
 * parent code. The option whose key equals the stored selected sort is marked as committed.
 * UISortMenuItem reads the committed index through MenuItemIndex and uses GetSortKey to restore
 * the sort key after a hover preview.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System;
using System.Collections.Generic;

public class UISortMenuManager:MonoBehaviour
{
    private int menuItemIndex;
    [SerializeField]
    private List<Image> menuItems;

    public int MenuItemIndex
    {
        get{
            return this.menuItemIndex;
        }
        set{
            this.menuItemIndex = value;
        }
    }

    private void OnEnable(){
        initSortMenu();
    }

    private void initSortMenu()
    {
        String pcode = GlobalMediaInfo.getInstance().GetPCode(GlobalMediaInfo.getInstance().CurrentTabId);
        // A null sort list leaves subCount at -1, so every item is hidden.
        int subCount = -1;
        List<SortInfo> sortMenu = GlobalMediaInfo.getInstance().GetSortMenu(pcode);
        if (null != sortMenu)
        {
            subCount = sortMenu.Count;
        } 

        int i = 0;
        foreach (Image item in menuItems)
        {
            if (i < subCount)
            {
                item.gameObject.SetActive(true);

                // If no option matches the stored key, menuItemIndex keeps its value from an
                // earlier build, or the default 0.
                String curSortKey = GlobalMediaInfo.getInstance().GetSelectedSortMenu(pcode);
                if (sortMenu[i].sortKey == curSortKey)
                {
                    this.menuItemIndex = i;
                    item.color = Constant.selectedColor;
                    item.transform.FindChild("TextMeshPro Text").GetComponent<TextMeshProUGUI>().color = Constant.selectedTextColor;
                }
                else
                {
                    item.color = Constant.normalColor;
                    item.transform.FindChild("TextMeshPro Text").GetComponent<TextMeshProUGUI>().color = Constant.normalTextColor;
                }

                UISortMenuItem sortMenuItem = item.transform.GetComponent<UISortMenuItem>();
                // The channel code is the parent code, the same value used to look up the sort
                // list and the selected sort.
                sortMenuItem.ChannelCode = GlobalMediaInfo.getInstance().GetPCode(GlobalMediaInfo.getInstance().CurrentTabId);
                sortMenuItem.SortKey = sortMenu[i].sortKey;
                sortMenuItem.MenuIndex = i;
                item.transform.FindChild("TextMeshPro Text").GetComponent<TextMeshProUGUI>().text = sortMenu[i].name;
                
            }
            else
            {
                item.gameObject.SetActive(false);
            }
            i++;
        }
    }

    public void changeImageColor()
    {   
        menuItems[menuItemIndex].color = Constant.normalColor;
        menuItems[menuItemIndex].transform.FindChild("TextMeshPro Text").GetComponent<TextMeshProUGUI>().color = Constant.normalTextColor;
    }

    public string GetSortKey()
    {
        // Reads the key from the component at the committed index, so that item must carry a
        // UISortMenuItem.
        return menuItems[menuItemIndex].transform.GetComponent<UISortMenuItem>().SortKey;
    }
}
