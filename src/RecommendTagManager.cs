/*
 * Binds the current movie's recommendation tags to the button list in order, marks the first as
 * chosen and hides buttons beyond the tag count. menuItemIndex is both the chosen tag's index and
 * the position of its button.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using TMPro;

public class RecommendTagManager : MonoBehaviour {

	private int menuItemIndex;
	[SerializeField]
	private List<Image> menuItems;
	public void initTagManager(){
		MovieVo mv = CurrentMovie.getInstance ().CurrentMv;
		MovieDetail detailInfo = GlobalMediaInfo.getInstance ().MovieDetailInfo [mv.code];
		// With more tags than buttons, the extra tags get no button.
		int totalCount = detailInfo.recommendTags.Count;
		int tagIndex = 0;
		foreach (Image menu in this.menuItems) {
			if (tagIndex < totalCount) {
				menu.gameObject.SetActive (true);
				if (tagIndex == 0) {
					// This is set only when at least one tag exists; otherwise the previous index
					// stays.
					this.menuItemIndex = tagIndex;
					menu.GetComponent<Image> ().color = Constant.selectedColor;
					menu.transform.FindChild("TextMeshPro Text").GetComponent<TextMeshProUGUI>().color=Constant.selectedTextColor;
				} else {
					menu.GetComponent<Image> ().color = Constant.normalColor;
					menu.transform.FindChild("TextMeshPro Text").GetComponent<TextMeshProUGUI>().color=Constant.normalTextColor;
				}
				menu.transform.GetComponent<RecommendTagItem> ().TagDesc =detailInfo.recommendTags[tagIndex];
				menu.transform.GetComponent<RecommendTagItem> ().MenuIndex = tagIndex;
				menu.transform.FindChild("TextMeshPro Text").GetComponent<TextMeshProUGUI>().text=detailInfo.recommendTags[tagIndex];
				tagIndex++;
			} else {
				menu.gameObject.SetActive (false);
			}
		}
	}

	public int MenuItemIndex{
		get{ return this.menuItemIndex;}
		set{ this.menuItemIndex = value;}
	}
	 
	
	/// <summary>
	/// Repaints whichever button menuItemIndex names as unselected, so callers run it before
	/// changing the index.
	/// </summary>
	public  void changeImageColor(){
		this.menuItems[menuItemIndex].GetComponent<Image> ().color = Constant.normalColor;
		this.menuItems[menuItemIndex].transform.FindChild("TextMeshPro Text").GetComponent<TextMeshProUGUI>().color=Constant.normalTextColor;
	}
}
