using UnityEngine;
using UnityEngine.UI;

public class RecommendBtn : SelectedUtil {
	[SerializeField]
	private RecommendManager recommend;

	public BtnType flipType;

	void Start(){
		selectedTime = 1;
	}

	public void OnTarget(){
		if(OnTargetPrepare()){
			if (flipType == BtnType.BACK) {
				GetComponent<Image> ().overrideSprite = Resources.Load<Sprite> ("Texture/NewMedia/epi_back_hover");
			} else {
				GetComponent<Image> ().overrideSprite = Resources.Load<Sprite> ("Texture/NewMedia/epi_forward_hover");
			}
			base.OnTarget ();
		}
	}

	public void OutTarget(){
		if (flipType == BtnType.BACK) {
			GetComponent<Image> ().overrideSprite = Resources.Load<Sprite> ("Texture/NewMedia/epi_back_normal");
		} else {
			GetComponent<Image> ().overrideSprite = Resources.Load<Sprite> ("Texture/NewMedia/epi_forward_normal");
		}
		base.OutTarget ();
	}

	public override void Todo(){
		GetReticle ().fillAmount = 0;
		if (flipType == BtnType.BACK) {
			recommend.PrePage ();
		} else {
			recommend.NextPage ();
		}
	}

	public enum BtnType{
		BACK,
		FORWARK
	}

	/// <summary>
	/// The result gates the hover highlight in OnTarget.
	/// </summary>
	public override bool OnTargetPrepare(){
		if (flipType == BtnType.BACK) {
			return recommend.couldPageBack ();
		} else {
			return recommend.couldPageForward ();
		}
	}
}
