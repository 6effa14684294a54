using UnityEngine;
using UnityEngine.UI;

public class EpisodePageBtn : SelectedUtil {
	public FlipType flipType;

	[SerializeField]
	private GameObject tvLeft;
	[SerializeField]
	private GameObject varietyLeft;
	void Start(){
		selectedTime = 1;
	}

	public void OnTarget(){
		if(OnTargetPrepare()){
			if (flipType == FlipType.UP) {
				GetComponent<Image> ().overrideSprite = Resources.Load<Sprite> ("Texture/NewMedia/epi_back_hover");
			} else {
				GetComponent<Image> ().overrideSprite = Resources.Load<Sprite> ("Texture/NewMedia/epi_forward_hover");
			}
			base.OnTarget ();
		}
	}

	public void OutTarget(){
		if (flipType == FlipType.UP) {
			GetComponent<Image> ().overrideSprite = Resources.Load<Sprite> ("Texture/NewMedia/epi_back_normal");
		} else {
			GetComponent<Image> ().overrideSprite = Resources.Load<Sprite> ("Texture/NewMedia/epi_forward_normal");
		}
		base.OutTarget ();
	}

	public override void Todo(){
		GetReticle ().fillAmount = 0;

		MovieVo mv = CurrentMovie.getInstance ().CurrentMv;
		MovieDetail md = GlobalMediaInfo.getInstance ().MovieDetailInfo [mv.code];

		// The series list is the default, and it is replaced by the variety list when the title is
		// a variety show. OnTargetPrepare repeats the same choice.
		EpisodeInfoInit eii = tvLeft.GetComponent<EpisodeInfoInit> ();
		if (md.IsVariety ()) {
			eii = varietyLeft.GetComponent<EpisodeInfoInit> ();
		}

		if (flipType == FlipType.UP) {
			eii.DecreaseStartEpisode ();
		} else {
			eii.IncreaseStartEpisode ();
		}

		// The start episode changes first and the list is redrawn after, so the redraw shows the
		// new page.
		eii.initInfo (false);
	}

	public enum FlipType {
		UP,
		DOWN
	}

	public override bool OnTargetPrepare(){
		MovieVo mv = CurrentMovie.getInstance ().CurrentMv;
		MovieDetail md = GlobalMediaInfo.getInstance ().MovieDetailInfo [mv.code];

		EpisodeInfoInit eii = tvLeft.GetComponent<EpisodeInfoInit> ();
		if (md.IsVariety ()) {
			eii = varietyLeft.GetComponent<EpisodeInfoInit> ();
		}

		if (flipType == FlipType.UP) {
			return eii.couldPageUp ();
		} else {
			return eii.couldPageDown ();
		}
	}
}
