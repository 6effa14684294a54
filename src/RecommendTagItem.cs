using UnityEngine;
using UnityEngine.UI;
using System;
using TMPro;

public class RecommendTagItem : SelectedUtil {

	private int menuIndex;
	private string tagDesc=string.Empty;
	void Start () {
		this.selectedTime = 1.5f;
	}

	public void OnTarget(){
		if (this.OnTargetPrepare ()) {
			base.OnTarget ();
			this.gameObject.GetComponent<Image> ().color = Constant.selectingColor;
			this.gameObject.transform.FindChild("TextMeshPro Text").GetComponent<TextMeshProUGUI>().color=Constant.selectedTextColor;
		}
	}

	public void OutTarget(){
		// The chosen tag keeps its selected colors when targeting ends.
		if (this.gameObject.transform.parent.GetComponent<RecommendTagManager> ().MenuItemIndex != this.menuIndex) {
			this.gameObject.GetComponent<Image> ().color = Constant.tagNormalColor;
			this.gameObject.transform.FindChild("TextMeshPro Text").GetComponent<TextMeshProUGUI>().color=Constant.normalTextColor;
		} 
		base.OutTarget ();
	}
	public override void Todo ()
	{
		this.GetReticle().fillAmount=0;
		// The fields are joined with '+', so the tag text is escaped to keep a '+' inside it from
		// splitting the fields.
		string param=string.Format("{0}+{1}+{2}",Uri.EscapeDataString(this.tagDesc),this.menuIndex,CurrentMovie.getInstance().CurrentMv.code);
		EventReporter.reportOnRelatedEventWithParam (EventReporter.RelatedEvent.CHANGETAG,param);
		this.gameObject.GetComponent<Image> ().color = Constant.selectedColor;
		RecommendTagManager tagManager = this.gameObject.transform.parent.GetComponent<RecommendTagManager> ();
		// This must run before MenuItemIndex changes, because it repaints the button at the old
		// index as normal.
		tagManager.changeImageColor ();
		tagManager.MenuItemIndex = this.menuIndex;
		this.gameObject.transform.parent.parent.GetComponent<RecommendManager> ().initItemsInfo (this.menuIndex);
	}

	public override bool OnTargetPrepare ()
	{
		if (this.gameObject.transform.parent.GetComponent<RecommendTagManager> ().MenuItemIndex == this.menuIndex) {
			return false;
		} 
		return true;
	}


	public int MenuIndex{
		set{ this.menuIndex = value;}
	}
	public string TagDesc{
		set{ this.tagDesc = value;}
	}
}
