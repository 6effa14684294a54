/*
 * Pages the current movie's related movies for one recommendation tag into the fixed item slots.
 * initItemsInfo resets to page one and picks the tag, then initItems fills the slots for the
 * current page. NextPage and PrePage shift the page and refill the slots. Page number, page count
 * and tag are static, so all instances share them.
 */
using UnityEngine;
using System.Collections.Generic;
using TMPro;

public class RecommendManager : MonoBehaviour {
	public List<UIItem> items;
	public static  int curPageIndex=1;
	public static  int totalPage=1;
	[SerializeField]
	private TextMeshProUGUI label;
	public static  string recommendTag=string.Empty;
	[SerializeField]
	private  RecommendTagManager tagManager;
	public void initRecommendInfo(int index){
		this.initItemsInfo (index);
		this.initTagManager ();
	}
	public void initTagManager(){
		this.tagManager.initTagManager ();
	}
	public void initItemsInfo(int index) {
		curPageIndex = 1;
		MovieVo mv = CurrentMovie.getInstance ().CurrentMv;
		MovieDetail detailInfo = GlobalMediaInfo.getInstance ().MovieDetailInfo [mv.code];
		// With no tags the panel is hidden by scaling it to zero rather than by deactivating it.
		if (detailInfo.recommendTags.Count > 0) {
			this.gameObject.transform.localScale = Vector3.one;
			RecommendManager.recommendTag = detailInfo.recommendTags [index];
			this.initItems (mv.code);
		} else {
			this.gameObject.transform.localScale = Vector3.zero;
		}
	}
	public void initItems(string code){
		List<MovieVo>  currentList=new List<MovieVo> ();
		// A missing movie or tag leaves the list empty, so every slot is hidden.
		try{
			MovieDetail detailInfo = GlobalMediaInfo.getInstance ().MovieDetailInfo [code];
			currentList = detailInfo.relatedInfo [RecommendManager.recommendTag];
		}catch(System.Exception e){
			
		}
		// Ceiling division: 7 movies over 3 slots gives (7+3-1)/3 = 3 pages.
		RecommendManager.totalPage =(currentList.Count+items.Count-1)/items.Count;
		int itemCount = items.Count;
		// On page 3 of 7 movies, start is 6 and end is clamped from 9 to 7, so one slot shows and
		// two are hidden.
		int start = (RecommendManager.curPageIndex - 1) * itemCount;
		int end=start+itemCount;
		if (end > currentList.Count) {
			end = currentList.Count;
		}
		foreach (UIItem item in items) {
			if (start >= end) {
				item.gameObject.SetActive (false);
				continue;
			}
			item.gameObject.SetActive (true);
			item.init (currentList[start]);
			start++;
		}
		this.setPageLabel ();
	}
	public void  NextPage(){
		RecommendManager.curPageIndex +=1;
		MovieVo mv = CurrentMovie.getInstance ().CurrentMv;
		this.initItems (mv.code);
	}
	public void  PrePage(){
		RecommendManager.curPageIndex -=1;
		MovieVo mv = CurrentMovie.getInstance ().CurrentMv;
		this.initItems (mv.code);
	}
	public bool couldPageBack(){
		if (RecommendManager.curPageIndex == 1) {
			return false;
		}
		return true;

	}
	public bool couldPageForward(){
		MovieVo mv = CurrentMovie.getInstance ().CurrentMv;
		MovieDetail detailInfo=GlobalMediaInfo.getInstance().MovieDetailInfo[mv.code];
		try{
			// Recomputes the page count from the data instead of reading totalPage.
			if ((detailInfo.relatedInfo[RecommendManager.recommendTag].Count+items.Count-1)/items.Count > RecommendManager.curPageIndex) {
				return true;
			}
		}catch(System.Exception e){

		}
		return false;
	}

	private void setPageLabel(){
		this.label.text = RecommendManager.curPageIndex + " / " + RecommendManager.totalPage;
	}

}
