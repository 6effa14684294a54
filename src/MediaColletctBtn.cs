/*
 * Toggles whether the current title is in the user's favourites, using GlobalCollectionRecord as
 * the only source of that state. Each time the button is enabled, and on every hover and leave, it
 * re-reads the record. It then picks the icon, label and text color for the favourited or
 * unfavourited look. Choosing it flips the record and updates the icon and label to match the new
 * state.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class MediaColletctBtn : SelectedUtil {

	/// <summary>
	/// Runs each time the page reactivates the button, so the label matches the record even if the
	/// title changed while the page was hidden.
	/// </summary>
	void OnEnable(){
		if (GlobalCollectionRecord.getInstance ().isCollected (CurrentMovie.getInstance ().CurrentMv.code)) {
			transform.FindChild ("Image").GetComponent<Image>().overrideSprite = Resources.Load<Sprite> ("Texture/NewMedia/details_favorite_normal");

			transform.FindChild ("TextMeshPro Text").GetComponent<TextMeshProUGUI> ().color = Constant.normalTextColor;
			// The label reads "collected" in the favourited state and "collect" otherwise.
			transform.FindChild ("TextMeshPro Text").GetComponent<TextMeshProUGUI> ().SetText ("已收藏");
		} else {
			transform.FindChild ("Image").GetComponent<Image>().overrideSprite = Resources.Load<Sprite> ("Texture/NewMedia/details_collect_normalpng");

			transform.FindChild ("TextMeshPro Text").GetComponent<TextMeshProUGUI> ().color = Constant.normalTextColor;
			transform.FindChild ("TextMeshPro Text").GetComponent<TextMeshProUGUI> ().SetText ("收藏");
		}
	}

	public void OnTarget(){
		GetComponent<Image>().overrideSprite = Resources.Load<Sprite> ("Texture/NewMedia/bg_hover");
		if (GlobalCollectionRecord.getInstance ().isCollected (CurrentMovie.getInstance ().CurrentMv.code)) {
			transform.FindChild ("Image").GetComponent<Image>().overrideSprite = Resources.Load<Sprite> ("Texture/NewMedia/details_favorite_hover");

			transform.FindChild ("TextMeshPro Text").GetComponent<TextMeshProUGUI> ().color = Constant.selectedTextColor;
		} else {
			transform.FindChild ("Image").GetComponent<Image>().overrideSprite = Resources.Load<Sprite> ("Texture/NewMedia/details_collect_hover");
			transform.FindChild ("TextMeshPro Text").GetComponent<TextMeshProUGUI> ().color = Constant.selectedTextColor;
		}
		base.OnTarget ();
	}

	public void OutTarget(){
		GetComponent<Image>().overrideSprite = Resources.Load<Sprite> ("Texture/NewMedia/bg_normal");
		if (GlobalCollectionRecord.getInstance ().isCollected (CurrentMovie.getInstance ().CurrentMv.code)) {
			transform.FindChild ("Image").GetComponent<Image>().overrideSprite = Resources.Load<Sprite> ("Texture/NewMedia/details_favorite_normal");
			transform.FindChild ("TextMeshPro Text").GetComponent<TextMeshProUGUI> ().color = Constant.normalTextColor;
		} else {
			transform.FindChild ("Image").GetComponent<Image>().overrideSprite = Resources.Load<Sprite>("Texture/NewMedia/details_collect_normalpng");
			transform.FindChild ("TextMeshPro Text").GetComponent<TextMeshProUGUI> ().color = Constant.normalTextColor;
		}
		base.OutTarget ();
	}

	public override void Todo(){
		GetReticle ().fillAmount = 0;

		// Shows the hover icon of the new state, because the gaze is still on the button after the
		// toggle.
		if (GlobalCollectionRecord.getInstance ().isCollected (CurrentMovie.getInstance ().CurrentMv.code)) {
			transform.FindChild ("Image").GetComponent<Image>().overrideSprite = Resources.Load<Sprite>("Texture/NewMedia/details_collect_hover");
			GlobalCollectionRecord.getInstance ().discollect (CurrentMovie.getInstance ().CurrentMv.code, true);
			transform.FindChild ("TextMeshPro Text").GetComponent<TextMeshProUGUI> ().SetText ("收藏");
		} else {
			transform.FindChild ("Image").GetComponent<Image>().overrideSprite = Resources.Load<Sprite> ("Texture/NewMedia/details_favorite_hover");
			GlobalCollectionRecord.getInstance ().collect (CurrentMovie.getInstance ().CurrentMv.code, true);
			transform.FindChild ("TextMeshPro Text").GetComponent<TextMeshProUGUI> ().SetText ("已收藏");
		}
	}
}
