/*
 * Retry control on the detail page's error panel. It swaps the refresh sprite on hover. When
 * chosen, it finds the MediaPage under MainCanvas and asks its MediaInfoInit to retry loading the
 * title's details.
 */
using UnityEngine;
using UnityEngine.UI;

public class MediaRetryBtn : SelectedUtil {

	void Start(){
		selectedTime = 1;
	}

	public void OnTarget(){
		// The hover sprite is set first, then the base hover handling runs.
		GetComponent<Image>().overrideSprite = Resources.Load<Sprite> ("Texture/NewMedia/btn_refresh_hover");		base.OnTarget ();
	}

	public void OutTarget(){
		GetComponent<Image>().overrideSprite = Resources.Load<Sprite>("Texture/NewMedia/btn_refresh_normal");
		base.OutTarget ();
	}

	public override void Todo(){
		GetReticle ().fillAmount = 0;

		// MediaInfoInit.Retry shows the loading state and reloads after one second.
		Transform mediaPage = GameObject.Find ("MainCanvas").transform.FindChild ("MediaPage");
		mediaPage.GetComponent<MediaInfoInit> ().Retry ();
	}
}
