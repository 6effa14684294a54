/*
 * Back button that closes the media detail page through MediaPageLoader, with hover and normal
 * sprites.
 */
using UnityEngine;
using UnityEngine.UI;

public class PageCloseBtn : SelectedUtil {
	void Start(){
		selectedTime = 0.5f;
	}
	
	public void OnTarget(){
		GetComponent<Image>().overrideSprite = Resources.Load<Sprite> ("Texture/NewMenu/back_hover");
		base.OnTarget ();
	}

	public void OutTarget(){
		GetComponent<Image>().overrideSprite = Resources.Load<Sprite> ("Texture/NewMenu/back_normal");
		base.OutTarget ();
	}

	public override void Todo(){
		GetReticle ().fillAmount = 0;

		// Restores the normal sprite before the page is hidden, so the button does not show its
		// hover look the next time the page opens.
		GetComponent<Image>().overrideSprite = Resources.Load<Sprite> ("Texture/NewMenu/back_normal");
		MediaPageLoader.unloadMediaPage ();
	}
}
