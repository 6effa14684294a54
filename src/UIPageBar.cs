/*
 * Shows "current / total" and toggles the page buttons. First-page and back are hidden on page 1,
 * and forward is hidden on the last page; for page 1 of 1, all three are hidden.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

public class UIPageBar : MonoBehaviour
{
    public TextMeshProUGUI label;
    public GameObject backFirst;
    public GameObject back;
    public GameObject forward;

    public void init(int currentPage, int totalPage)
    {
        if (currentPage == 1)
        {
            backFirst.SetActive(false);
            back.SetActive(false);
            forward.SetActive(true);
        }
        else
        {
            backFirst.SetActive(true);
            back.SetActive(true);
        }

        if (currentPage == totalPage)
        {
            forward.SetActive(false);
        }
        else
        {
            forward.SetActive(true);
        }

        label.text = currentPage + " / " + totalPage;
    }
}
