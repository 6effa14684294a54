using UnityEngine;

public class outputUpdate : MonoBehaviour {

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Looked up by child name every frame; the values are shown with one decimal, e.g. 2.345
		// becomes 2.3.
		transform.FindChild("TextMeshPro Text").GetComponent<TMPro.TextMeshProUGUI>().text = string.Format("x={0:0.0}\ny={1:0.0}",test.distortionA,test.distortionB);
	}
}
