/*
 * On gyro-capable devices, creates the TouchPlayGuideHelp marker file if it is missing and shows
 * this object for 3.5 seconds. If the marker exists, or the device lacks gyro support, the object
 * hides at once.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class TouchSwitchGuide : MonoBehaviour {
	void OnEnable(){
        if (CommuInterface.supportGyro())
        {
			try{
				FileInfo f =new FileInfo(Application.persistentDataPath + "/TouchPlayGuideHelp.TXT");
				if(!f.Exists){
					f.Create().Close();
					StartCoroutine(autoHide());
				}else{
                    gameObject.SetActive(false);
				}
			}catch(System.Exception e){
			}
		}else{
            gameObject.SetActive(false);
        }
	}
	IEnumerator autoHide(){
		yield return new WaitForSeconds(3.5f);
		gameObject.SetActive(false);
	}
}
