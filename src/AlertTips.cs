/*
 * Shows a text tip on this panel and hides it again once its lifetime has passed. A stopwatch
 * started in Start supplies elapsed milliseconds. activeTips records a start point and a duration,
 * and Update compares elapsed time against them each frame.
 */
using System.Diagnostics;
using UnityEngine;

public class AlertTips : MonoBehaviour
{
    private Stopwatch st = new Stopwatch();

    private long startTime;

    private bool actived = false;

    private float tipLifeTime = 5000; //millseconds

    // Use this for initialization
    void Start()
    {
        st.Start();
    }

    // Update is called once per frame
    void Update()
    {
        // Hides only while active, once the time since the last activeTips call reaches the
        // lifetime; a lifetime of 5 seconds hides the tip after 5000 ms.
        if (actived && (st.ElapsedMilliseconds - startTime) >= tipLifeTime)
        {
            actived = false;
            gameObject.SetActive(false);
        }
    }

    public void activeTips(string tips, float lifetime)
    {
        UnityEngine.Debug.Log("activeTips");
        tipLifeTime = lifetime * 1000;
        // Calling again while the tip is shown restarts the timer with the new lifetime instead of
        // stacking tips.
        startTime = st.ElapsedMilliseconds;

        if (!actived)
        {
            actived = true;
            gameObject.SetActive(true);
        }

        gameObject.GetComponentInChildren<TMPro.TextMeshProUGUI>().text = tips;
    }

    public static void displayTips(string objName, string tips, float lifetime)
    {
        // Looks up the AlertTips child under MainCanvas by name; when that child isn't found,
        // nothing is shown.
        Transform alertTipGO = GameObject.Find("MainCanvas").transform.Find("AlertTips");
        if (alertTipGO)
        {
            alertTipGO.GetComponent<AlertTips>().activeTips(tips, lifetime);
        }
    }

    public static void netBrokenTips() {
        // for player
        Transform alertTipGO = GameObject.Find("MainCanvas").transform.Find("AlertTips");
        if (alertTipGO)
        {
            alertTipGO.GetComponent<AlertTips>().activeTips("网络连接已断开，请检查网络设置", 5.0f);
        }        
    }
}
