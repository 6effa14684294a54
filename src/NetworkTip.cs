/*
 * In the 360 scene this notice is moved down and back and tilted each time it is enabled, and it
 * pauses PosRefresh while targeted.
 */
using UnityEngine;

public class NetworkTip : MonoBehaviour {

	void OnEnable(){
		UnityEngine.SceneManagement.Scene scene = 
		UnityEngine.SceneManagement.SceneManager.GetActiveScene ();
		if(scene.name == "360MoviePlay"){
			RectTransform rect = transform.GetComponent<RectTransform>();
			// Sets y and z to -100 and the x rotation to -45 degrees, keeping the x position and
			// the other rotation axes.
			Vector3 pos = rect.anchoredPosition3D;
			pos.y = -100;
			pos.z = -100;
			transform.GetComponent<RectTransform>().anchoredPosition3D = pos;
			Quaternion quat=rect.localRotation;
			Vector3 eular = quat.eulerAngles;
			eular.x = -45;
			quat.eulerAngles = eular;
			rect.localRotation = quat;
		}
	}

	public void OnTarget(){
		PosRefresh.disableRefresh ();
	}

	public void OutTarget(){
		PosRefresh.enableRefresh ();
	}
}
