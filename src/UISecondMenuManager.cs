/*
 * Builds the second-level menu each time the object is enabled, from the sub-menu list of the
 * current tab's parent code, and records which entry is committed. Entries past the end of the
 * list are hidden. Each shown entry gets its tab code, index and label. UISecondMenuItem calls
 * changeImageColor and then writes MenuItemIndex when a new entry is committed.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System;
using System.Collections.Generic;

public class UISecondMenuManager:MonoBehaviour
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
        initSecondMenu();
    }

    private void initSecondMenu()
    {
        String pcode = GlobalMediaInfo.getInstance().GetPCode(GlobalMediaInfo.getInstance().CurrentTabId);
        // With no sub-menu list, subCount stays -1, so the loop hides every item.
        int subCount = -1;
        List<TabCodeInfo> subMenu = GlobalMediaInfo.getInstance().GetSecondMenu(pcode);
        if (null != subMenu)
        { 
            subCount = subMenu.Count;
        }

        // i only advances on shown items, but every item after the last shown one is hidden, so i
        // still matches the list index; e.g. 5 images and 3 sub-menus show items 0 to 2 and hide 3
        // and 4.
        int i = 0;
        foreach (Image item in menuItems)
        {
            if (i < subCount)
            {
                item.gameObject.SetActive(true);
                if (subMenu[i].code == GlobalMediaInfo.getInstance().CurrentTabId)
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

                item.transform.GetComponent<UISecondMenuItem>().TabCode = subMenu[i].code;
                item.transform.GetComponent<UISecondMenuItem>().MenuIndex = i;
                item.transform.FindChild("TextMeshPro Text").GetComponent<TextMeshProUGUI>().text = subMenu[i].name;
                i++;
            }
            else
            {
                item.gameObject.SetActive(false);
            }
        }
    }

    public void changeImageColor()
    {   
        // Only the committed entry is reset to normal colors; the caller then sets the new index.
        menuItems[menuItemIndex].color = Constant.normalColor;
        menuItems[menuItemIndex].transform.FindChild("TextMeshPro Text").GetComponent<TextMeshProUGUI>().color = Constant.normalTextColor;
    }
    
}
