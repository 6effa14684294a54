/*
 * Spins its object continuously, one full clockwise turn every 1.5 seconds.
 */
using UnityEngine;
using DG.Tweening;

public class LoadingTween : MonoBehaviour {

	void Start ()
	{
		// SetLoops(-1) repeats the turn endlessly. FastBeyond360 lets the -360° target make a full
		// turn instead of being read as zero rotation.
		transform.DOLocalRotate (new Vector3(0, 0, -360.0f), 1.5f, RotateMode.FastBeyond360).SetLoops (-1);
	}
}
