/*
 * Shows a tip on a child UILabel by scaling this object to full size, and hides it by scaling to
 * zero once the lifetime passes; displayTips finds the object by name and calls activeTips, timed
 * against a stopwatch started in Start.
 */
using UnityEngine;
using LitJson;


public class AlertTipsScript : MonoBehaviour {

	System.Diagnostics.Stopwatch st = new System.Diagnostics.Stopwatch();
	long startTime;
	bool actived;
	float tipLifeTime = 5000;
	// Use this for initialization
	void Start () {
		st.Start ();

	}
	
	// Update is called once per frame
	void Update () {
		if (actived && st.ElapsedMilliseconds - startTime >= tipLifeTime) {
			actived = false;
			gameObject.transform.localScale = new Vector3 (0, 0, 0);
		
		}
	}
    public void activeTips(string tips, float lifetime)
    {
		Debug.Log ("activeTips");
		// Seconds become milliseconds, e.g. 2.5 gives 2500; a new tip restarts the timer.
		tipLifeTime = lifetime*1000;
		startTime = st.ElapsedMilliseconds;
		if (!actived) {
			actived = true;
			gameObject.transform.localScale = new Vector3 (1, 1, 1);
		}
		gameObject.GetComponentInChildren<UILabel> ().text = tips;

    }

    public static void displayTips(string objName, string tips, float lifetime){
		GameObject tipsManager = GameObject.Find(objName);

		if (tipsManager)
			tipsManager.GetComponent<AlertTipsScript> ().activeTips(tips, lifetime);
    }

}
