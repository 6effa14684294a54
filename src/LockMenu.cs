using UnityEngine;
using TMPro;
using UnityEngine.UI;

/// <summary>
/// Gaze item that switches between near and far lock; its label always names the distance not in
/// use.
/// </summary>
public class LockMenu : SelectedUtil {
	[SerializeField]
	private Transform unlockBtn;
	// Use this for initialization
	void Start () {
		transform.GetChild (0).GetComponent<TextMeshProUGUI> ().text = LockAngle.getAntiLockDesc();
	}
	
	public void OnTarget() {
			selectedTime = 1.5f;
			GetComponent<Image> ().overrideSprite = Resources.Load<Sprite> ("Texture/NewPlay/qxd/bg_chosen");
			base.OnTarget();
	}

	public void OutTarget() {
		GetComponent<Image> ().overrideSprite = Resources.Load<Sprite> ("Texture/NewPlay/qxd/bg_normal");
		base.OutTarget();
	}

	public override void Todo() {
		GetReticle().fillAmount = 0;
		// The label is refreshed after the switch so it names the other distance again.
		unlockBtn.GetComponent<LockAngle> ().changeLockType ();
		transform.GetChild (0).GetComponent<TextMeshProUGUI> ().text = LockAngle.getAntiLockDesc();
	}
}
