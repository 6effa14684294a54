/*
 * Pins this transform's local rotation to CameraRotationUtil.fixed_rotation in LateUpdate, after
 * every Update has run, at most once per frame.
 */
using UnityEngine;

public class LockRotation : MonoBehaviour {

	private bool updated = false;

	void Update () {
		updated = false;
	}

	void LateUpdate () {
		if (updated) {
			return;
		}
		updated = true;
		transform.localRotation = CameraRotationUtil.fixed_rotation;
	}
}
