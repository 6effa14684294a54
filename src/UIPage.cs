/*
 * Holds the item cells of one page, set in the Inspector and returned as the same list.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class UIPage : MonoBehaviour
{
    public List<UIItem> items;

    public List<UIItem> getItems()
    {
        return items;
    }
}
