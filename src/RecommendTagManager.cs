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
		int totalCount = detailInfo.recommendTags.Count;
		int start = 0;
		// Any tab slot beyond the number of tags is hidden. Tags beyond the number of slots get no
		// tab.
		foreach (Image menu in this.menuItems) {
			if (start < totalCount) {
				menu.gameObject.SetActive (true);
				// The first tag is marked as selected, matching the index that RecommendManager
				// loads first.
				if (start == 0) {
					this.menuItemIndex = start;
					menu.GetComponent<Image> ().color = Constant.selectedColor;
					menu.transform.FindChild("TextMeshPro Text").GetComponent<TextMeshProUGUI>().color=Constant.selectedTextColor;
				} else {
					menu.GetComponent<Image> ().color = Constant.normalColor;
					menu.transform.FindChild("TextMeshPro Text").GetComponent<TextMeshProUGUI>().color=Constant.normalTextColor;
				}
				menu.transform.GetComponent<RecommendTagItem> ().TagDesc =detailInfo.recommendTags[start];
				menu.transform.GetComponent<RecommendTagItem> ().MenuIndex = start;
				menu.transform.FindChild("TextMeshPro Text").GetComponent<TextMeshProUGUI>().text=detailInfo.recommendTags[start];
				start++;
			} else {
				menu.gameObject.SetActive (false);
			}
		}
	}

	public int MenuItemIndex{
		get{ return this.menuItemIndex;}
		set{ this.menuItemIndex = value;}
	}
	 
	
	public  void changeImageColor(){
		// menuItemIndex must still be the index of the previously selected tab when this is
		// called.
		this.menuItems[menuItemIndex].GetComponent<Image> ().color = Constant.normalColor;
		this.menuItems[menuItemIndex].transform.FindChild("TextMeshPro Text").GetComponent<TextMeshProUGUI>().color=Constant.normalTextColor;
	}
}
