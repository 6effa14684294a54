/*
 * Sends a play report for a movie code as a GET request and discards the reply. The static helper
 * runs the coroutine on the MovieStat attached to the UIMgr object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MovieStat : MonoBehaviour {

    public static void ReportPlayByCode(string code)
    {
        MovieStat stat = GameObject.Find("UIMgr").GetComponent<MovieStat>();
        stat.ReportPlayInfo(code);
    }

    public void ReportPlayInfo(string code)
    {
        StartCoroutine(reportPlay(code));
    }

    private IEnumerator reportPlay(string code)
    {
        string reqURL = SystemConfig.PlayReportURL + "?code=" + code;

        WWW www = new WWW(reqURL);
        yield return www;
        www.Dispose();
    }
}
