/*
 * Play button on the detail page. Hover swaps the background, icon and text color between the
 * hover and normal looks. Choosing it reports a play event at the current play rate and starts
 * playback, both only when couldPlay allows.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class MediaPlayBtn : MediaPlayUtil {
	
	public void OnTarget(){
		GetComponent<Image> ().overrideSprite = Resources.Load<Sprite> ("Texture/NewMedia/bg_hover");
		transform.FindChild ("Image").GetComponent<Image>().overrideSprite = Resources.Load<Sprite> ("Texture/NewMedia/play_hover");
		transform.FindChild ("TextMeshPro Text").GetComponent<TextMeshProUGUI> ().color = Constant.selectedTextColor;
		base.OnTarget ();
	}

	public void OutTarget(){
		GetComponent<Image> ().overrideSprite = Resources.Load<Sprite> ("Texture/NewMedia/bg_normal");
		transform.FindChild ("Image").GetComponent<Image>().overrideSprite = Resources.Load<Sprite> ("Texture/NewMedia/play_normal");
		transform.FindChild ("TextMeshPro Text").GetComponent<TextMeshProUGUI> ().color = Constant.normalTextColor;
		base.OutTarget ();
	}

	public override void Todo(){
		GetReticle ().fillAmount = 0;

		if (couldPlay ()) {
			// The event is reported before playback starts, and only when playback is allowed.
			MediaPageEventReporter.playMedia (CurrentMovie.getInstance ().getPlayRate ());
			playMedia ();
		}
	}
}
