/*
 * Shows a text message on this object's TextMeshPro label and hides the object again after a given
 * delay.
 */
using UnityEngine;
using System.Collections;
using TMPro;

public class MessageUtil : MonoBehaviour {

	private TextMeshProUGUI messageText;
	private Vector3 oldPos = new Vector3(0,-270,0);

	private TextMeshProUGUI GetMessageLabel(){
		if (messageText == null) {
			messageText = transform.GetComponent<TextMeshProUGUI> ();
		}
		return messageText;
	}

	public void MessageShow(string text){
		gameObject.SetActive (true);
		GetMessageLabel ().text=text;
	}

	public void MessageHideQuickly(){
		gameObject.SetActive (false);
	}

	public IEnumerator MessageHide(float waitForSeconds){
		yield return new WaitForSeconds(waitForSeconds);
		MessageHideQuickly ();
	}

	/// <summary>
	/// The object must be active first, since Unity cannot start a coroutine on an inactive object.
	/// Each call starts its own timer, and earlier timers still hide the object when they run out.
	/// </summary>
	public void MessageShowAndHide(string text,float waitForSeconds){
		MessageShow (text);
		StartCoroutine(MessageHide (waitForSeconds));
	}

}
