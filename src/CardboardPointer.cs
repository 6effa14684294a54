/*
 * Only logs a fixed marker when OnTarget or OutTarget is called.
 */
using UnityEngine;

public class CardboardPointer : MonoBehaviour {

	void Start () {
		
	}
	
	void Update () {
		
	}

	public void OnTarget()
	{
		Debug.Log ("111");
	}

	public void OutTarget()
	{
		Debug.Log ("222");
	}
}
