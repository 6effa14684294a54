/*
 * Shows a one-time movement guide for 3.5 seconds, only on devices without gyro support and only
 * when the shared TouchMainGuideHelp marker file is missing; otherwise it hides itself.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class TouchMoveGuide : MonoBehaviour {
	void OnEnable(){

        if (CommuInterface.supportGyro())
        {
			gameObject.SetActive(false);
			return;
		}
		try{
			FileInfo f =new FileInfo(Application.persistentDataPath + "/TouchMainGuideHelp.TXT");
			if(!f.Exists){
				f.Create().Close();
				StartCoroutine(autoHide());
			}else{
				gameObject.SetActive(false);
			}
		}catch(System.Exception e){
		}
	}
	IEnumerator autoHide(){
		yield return new WaitForSeconds(3.5f);
		gameObject.SetActive(false);
	}
}
