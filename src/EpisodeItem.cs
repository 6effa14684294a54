/*
 * Drives one episode button in the media page's episode list. Hovering or leaving it restyles the
 * button from the current title's detail in GlobalMediaInfo. Variety titles tint the Image color,
 * and other titles swap its sprite. Leaving colors the button by where its episode sits against
 * CurrentMovie.EpisodeIndex. Choosing it records the episode as current, redraws the owning list
 * so every button picks up the new current episode, and starts playback through the base class.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class EpisodeItem : MediaPlayUtil {
	/// <summary>
	/// Set by whoever builds the list. It is compared against CurrentMovie.EpisodeIndex, so both
	/// must use the same numbering.
	/// </summary>
	private int episode;
	public int Episode {
		set{ episode = value; }
		get{ return episode;}
	}

	void Start(){
		selectedTime = 2;
	}

	public void OnTarget(){
		if(OnTargetPrepare ()){
			MovieVo mv = CurrentMovie.getInstance ().CurrentMv;
			MovieDetail md = GlobalMediaInfo.getInstance ().MovieDetailInfo [mv.code];
			// Variety and series lists use different artwork. Variety buttons are restyled by
			// color, series buttons by sprite.
			if (md.IsVariety ()) {
				GetComponent<Image>().color = Constant.selectingColor;
			} else {
				GetComponent<Image> ().overrideSprite = Resources.Load<Sprite> ("Texture/NewMedia/bg_hover");
			}
			transform.FindChild ("TextMeshPro Text").GetComponent<TextMeshProUGUI> ().color = Constant.selectedTextColor;
			base.OnTarget ();
		}
	}

	public void OutTarget(){
		MovieVo mv = CurrentMovie.getInstance ().CurrentMv;
		MovieDetail md = GlobalMediaInfo.getInstance ().MovieDetailInfo [mv.code];
		if (md.IsVariety ()) {
			// Earlier episodes are dimmed, the current one is marked chosen and later ones stay
			// normal. With EpisodeIndex 5, episode 3 is dark, 5 is chosen and 7 is normal.
			if (episode < CurrentMovie.getInstance ().EpisodeIndex) {
				GetComponent<Image> ().color = Constant.darkColor;
			} else if (episode == CurrentMovie.getInstance ().EpisodeIndex) {
				GetComponent<Image> ().color = Constant.selectedColor;
			} else {
				GetComponent<Image> ().color = Constant.normalColor;
			}
		} else {
			if (episode < CurrentMovie.getInstance ().EpisodeIndex) {
				GetComponent<Image> ().overrideSprite = Resources.Load<Sprite> ("Texture/NewMedia/bg_dark");
			} else if (episode == CurrentMovie.getInstance ().EpisodeIndex) {
				GetComponent<Image> ().overrideSprite = Resources.Load<Sprite> ("Texture/NewMedia/bg_chosen");
			} else {
				GetComponent<Image> ().overrideSprite = Resources.Load<Sprite> ("Texture/NewMedia/bg_normal");
			}
		}
		transform.FindChild ("TextMeshPro Text").GetComponent<TextMeshProUGUI> ().color = Constant.normalTextColor;
		base.OutTarget ();
	}

	public override void Todo(){
		GetReticle ().fillAmount = 0;

		// The new index must be stored before initInfo runs below, or the redrawn list would still
		// mark the previous episode as current.
		CurrentMovie.getInstance ().EpisodeIndex = episode;

		MovieVo mv = CurrentMovie.getInstance ().CurrentMv;
		MovieDetail md = GlobalMediaInfo.getInstance ().MovieDetailInfo [mv.code];
		if (md.IsVariety ()) {
			// The EpisodeInfoInit sits one level up for variety lists and two levels up for series
			// lists, so the lookups differ in depth.
			transform.parent.GetComponent<EpisodeInfoInit> ().initInfo (false);
			GetComponent<Image> ().color = Constant.selectedColor;
		} else {
			transform.parent.parent.GetComponent<EpisodeInfoInit> ().initInfo (false);
			GetComponent<Image> ().overrideSprite = Resources.Load<Sprite> ("Texture/NewMedia/bg_chosen");
		}

		playMedia ();
	}

	/// <summary>
	/// Hover is always allowed for episode buttons.
	/// </summary>
	public override bool OnTargetPrepare(){
		return true;
	}
}
