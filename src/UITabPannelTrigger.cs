/*
 * Provides OnTarget and OutTarget handlers that do nothing for the tab panel object.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class UITabPannelTrigger : MonoBehaviour {
    public void OnTarget()
    {
        
    }

    public void OutTarget()
    {
        
    }
}
