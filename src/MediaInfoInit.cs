/*
 * Fills the media detail page for CurrentMovie's title, including text, rating stars, quality
 * buttons, poster, the episode list and recommendations. InitInfo is the entry point. If the
 * title's detail is already in GlobalMediaInfo it renders at once. Otherwise it shows the loading
 * panel, hides the episode and recommend panels, fetches the detail over HTTP and calls InitInfo
 * again once processItemDetail reports success. If the fetch fails, the loading indicator gives
 * way to the error items. Retry re-enters this cycle after a one-second wait.
 */
using UnityEngine;
using System.Collections;
using TMPro;
using UnityEngine.UI;
using System.Collections.Generic;

public class MediaInfoInit : MonoBehaviour {
	[SerializeField]
	private TextMeshProUGUI title;
	[SerializeField]
	private TextMeshProUGUI year;
	[SerializeField]
	private TextMeshProUGUI duration;
	[SerializeField]
	private TextMeshProUGUI genre;
	[SerializeField]
	private TextMeshProUGUI playback;

	[SerializeField]
	private TextMeshProUGUI director;
	[SerializeField]
	private TextMeshProUGUI director2;
	[SerializeField]
	private TextMeshProUGUI player;
	[SerializeField]
	private TextMeshProUGUI player2;

	[SerializeField]
	private TextMeshProUGUI desc;
	[SerializeField]
	private TextMeshProUGUI desc2;

	[SerializeField]
	private GameObject dot2;

	[SerializeField]
	private GameObject error;
	[SerializeField]
	private GameObject errorLoading;
	[SerializeField]
	private GameObject errorItems;

	[SerializeField]
	private GameObject tvLeft;
	[SerializeField]
	private GameObject varietyLeft;

	[SerializeField]
	private GameObject episodePanel;
	[SerializeField]
	private GameObject recommendPanel;

	[SerializeField]
	private List<Image> bitrates;

	[SerializeField]
	private List<Image> stars;

	/// <summary>
	/// A single space marks an empty field. initText compares duration against it to decide the
	/// genre layout.
	/// </summary>
	private string emptyStr = " ";

	/// <summary>
	/// Genre sits at the original position beside a duration, and moves left into the duration's
	/// place when no duration is shown.
	/// </summary>
	private Vector3 genreOriPos = new Vector3 (500, -52, 0);
	private Vector3 genreLeftPos = new Vector3 (315, -52, 0);

	public void Retry(){
		displayError ();

		StartCoroutine(ReloadItemDetail ());
	}

	/// <summary>
	/// The one-second pause keeps the loading indicator visible before the request is repeated.
	/// </summary>
	IEnumerator ReloadItemDetail(){
		yield return new WaitForSeconds (1);

		InitInfo ();
	}

	public void InitInfo(){
		MovieVo mv = CurrentMovie.getInstance ().CurrentMv;

		if (GlobalMediaInfo.getInstance ().MovieDetailInfo.ContainsKey(mv.code)) {// 本集已经获取过
			hideError ();

			displayLeft ();
			displayRecommend ();

			MovieDetail md = GlobalMediaInfo.getInstance ().MovieDetailInfo [mv.code];
			// The play-rate info is updated before initDetailInfo, because initBitrate and the
			// preload read QxdCount, SelectedIndex and the play rate from it.
			CurrentMovie.getInstance ().UpdatePlayRateInfo (md);
			initDetailInfo (md);
		} else {
			displayError ();

			episodePanel.SetActive (false);
			recommendPanel.SetActive (false);

			// On success, LoadItemDetail calls InitInfo again. It renders only if the detail is
			// now in MovieDetailInfo.
			StartCoroutine(LoadItemDetail (mv.code));
		}
	}

	private void hideError(){
		if (error.activeSelf) error.SetActive (false);
	}

	private void displayLeft(){
		MovieVo mv = CurrentMovie.getInstance ().CurrentMv;
		if (mv.episoded) {
			episodePanel.SetActive (true);
			// The episode panel is opened but left unfilled when the detail is not cached, because
			// the variety or series choice needs it.
			if (GlobalMediaInfo.getInstance ().MovieDetailInfo.ContainsKey (mv.code)) {
				MovieDetail md = GlobalMediaInfo.getInstance ().MovieDetailInfo [mv.code];
				if (md.IsVariety ()) {
					varietyLeft.SetActive (true);
					tvLeft.SetActive (false);
					varietyLeft.GetComponent<EpisodeInfoInit> ().initInfo (true);
				} else {
					varietyLeft.SetActive (false);
					tvLeft.SetActive (true);
					tvLeft.GetComponent<EpisodeInfoInit> ().initInfo (true);
				}
			}				
		} else {
			episodePanel.SetActive (false);
		}
	}

	private void displayRecommend(){
		recommendPanel.SetActive (true);
		recommendPanel.GetComponent<RecommendManager> ().initRecommendInfo (0);
	}

	/// <summary>
	/// error is the shared container. errorLoading and errorItems are its alternatives for waiting
	/// and failed states.
	/// </summary>
	private void displayError(){
		if (!error.activeSelf) error.SetActive (true);
		if (!errorLoading.activeSelf) errorLoading.SetActive (true);
		if (errorItems.activeSelf) errorItems.SetActive (false);
	}

	private void displayErrorItems(){
		if (errorLoading.activeSelf) errorLoading.SetActive (false);
		if (!errorItems.activeSelf) errorItems.SetActive (true);
	}

	private void initDetailInfo(MovieDetail md){
		initText (md);
		initStars (System.Convert.ToSingle(md.rating));
		initBitrate ();
		initPic (md.image);

		// couldPreload comes from MediaPageLoader.loadMediaPage. It starts loading the stream at
		// the selected rate before the user presses play.
		if (MediaPageLoader.couldPreload) {
			CommuInterface.preLoad (CurrentMovie.getInstance ().getPlayURL (), false, CurrentMovie.getInstance ().getPlayRate ());
		}
	}

	void initPlayback(){
		MovieVo mv = CurrentMovie.getInstance ().CurrentMv;
		int playBackMsec = PlayRecorder.GetPlayPosition (mv.code);
		// A negative position means no playback record. A record of 3725000 ms becomes 3725 s,
		// which prints as 01:02:05.
		if (playBackMsec >= 0) {
			playBackMsec /= 1000;
			string playBackSec = "已观看至00:00:00";
			if (!mv.episoded) {
				playBackSec = string.Format ("已观看至{0:00}:{1:00}:{2:00}", playBackMsec / 3600, playBackMsec % 3600 / 60, playBackMsec % 60);
			} else {
				playBackSec = string.Format ("已观看至 {0}集 {1:00}:{2:00}:{3:00}", GlobalPlayRecord.getInstance ().GetPlayEpisode (mv.code), playBackMsec / 3600, playBackMsec % 3600 / 60, playBackMsec % 60);
			}
			playback.text = playBackSec;
		} else {
			playback.text = emptyStr;
		}
	}

	private void initText(MovieDetail md){
		int titleLen = 20;
		// Names longer than 20 characters are cut to their first 20, and ". . ." is added after
		// them.
		if (md.name.Length <= titleLen) {
			title.text = md.name;
		} else {
			title.text = md.name.Substring (0, titleLen) + ". . .";
		}

		year.text = md.year;

		if (CurrentMovie.getInstance ().isEpisode ()) {
			// Episodic titles show their episode count in place of a running time.
			duration.text = md.episodesInfo.Count + "集";
		} else if (md.duration != "0" && md.duration != string.Empty) {
			// duration is in seconds and shown as whole minutes, so "5430" shows as 90.
			int minutes = int.Parse (md.duration) / 60;
			duration.text = minutes.ToString () + "分钟";
		} else {
			duration.text = emptyStr;
		}

		genre.text = md.genre;
		// When no duration is shown, dot2 is hidden and genre shifts left into the gap.
		if (duration.text == emptyStr) {
			genre.rectTransform.anchoredPosition3D = genreLeftPos;
			dot2.SetActive (false);
		} else {
			genre.rectTransform.anchoredPosition3D = genreOriPos;
			dot2.SetActive (true);
		}

		initPlayback ();

		int directionLen = 20;
		if (md.director.Length > 0) {
			director.text = "导演 :";
			if (md.director.Length <= directionLen) {
				director2.text = md.director;
			} else {
				director2.text = md.director.Substring (0, directionLen) + "...";
			}
		} else {
			director.text = emptyStr;
			director2.text = emptyStr;
		}

		int playerLen = 20;
		if (md.actor.Length > 0) {
			player.text = "主演 :";
			if (md.actor.Length <= playerLen) {
				player2.text = md.actor;
			} else {
				player2.text = md.actor.Substring (0, playerLen) + "...";
			}
		} else {
			player.text = emptyStr;
			player2.text = emptyStr;
		}

		int descLen = 63;
		if (md.description.Length > 0) {
			desc.text = "简介 :";
			if (md.description.Length <= descLen) {
				desc2.text = md.description;
			} else {
				desc2.text = md.description.Substring (0, descLen) + "...";
			}
		} else {
			desc.text = emptyStr;
			desc2.text = emptyStr;
		}
	}

	/// <summary>
	/// The rating is on a 10-point scale halved to 5 stars. Star idx is red from idx+1 and half
	/// from idx+0.5, e.g. 7 gives 3.5: three red, one half, one empty.
	/// </summary>
	private void initStars(float rate){
		float countRate = rate / 2;
		int idx = 0;
		foreach (Image star in stars) {
			string starName = string.Empty;
			if (countRate >= (idx + 1)) {
				starName = "star_red";
			} else if (countRate >= idx + 0.5f) {
				starName = "star_half";
			} else {
				starName = "star_empty";
			}
			star.overrideSprite = Resources.Load<Sprite> ("Texture/NewMedia/" + starName);
			idx++;
		} 
		Debug.Log (rate);
	}

	private void initBitrate(){
		// bitrates must hold at least three entries, because the second loop walks to index 2.
		// With qxdcnt 2, buttons 0 and 1 are shown with their rate labels and button 2 is hidden.
		int qxdcnt = CurrentMovie.getInstance ().QxdCount;

		for (int i = 0; i < qxdcnt; i++) {
			bitrates [i].gameObject.SetActive (true);
			bitrates [i].overrideSprite = Resources.Load<Sprite> ("Texture/NewMedia/bg_normal");
			TextMeshProUGUI text = bitrates [i].transform.FindChild ("TextMeshPro Text").GetComponent<TextMeshProUGUI> ();
			text.text = CurrentMovie.getInstance ().getPlayRateDescByIdx (i);
		}
		for (int i = qxdcnt; i < 3; i++) {
			bitrates [i].gameObject.SetActive (false);
		}

		int selectedIndex = CurrentMovie.getInstance ().SelectedIndex;
		// A negative SelectedIndex leaves every quality unhighlighted.
		if (selectedIndex >= 0) {
			bitrates[selectedIndex].overrideSprite = Resources.Load<Sprite> ("Texture/NewMedia/bg_chosen");
			TextMeshProUGUI text = bitrates [selectedIndex].transform.FindChild ("TextMeshPro Text").GetComponent<TextMeshProUGUI> ();
			text.color = Constant.selectedTextColor;
		}
	}

	private void initPic(string picURL){
		transform.Find ("Info").GetComponent<MediaPicInit> ().ReInit (picURL);
	}

	IEnumerator LoadItemDetail(string code){
		// The title code and the client version are sent as query parameters.
		string reqURL = SystemConfig.ItemDetailURL + "?code=" + code + "&version=" + VersionChecker.curVersion;
		WWW www = new WWW (reqURL);
		yield return www;
            
		// processItemDetail reports whether the response was usable, and InitInfo then re-reads
		// the cache.
		bool success = MediaPlayUtil.processItemDetail(www, code);

		if (success) {
			InitInfo ();
		} else {
			displayErrorItems ();
			Debug.Log ("网络出错，获取媒体信息失败...");
		}
	}

	/// <summary>
	/// Removes the highlight from the currently selected quality; BitRateItem calls it before it
	/// changes SelectedIndex.
	/// </summary>
	public void changeSelectedSprite(){
		// SelectedIndex must still hold the old selection here and must be at least 0 when this is
		// called.
		bitrates [CurrentMovie.getInstance ().SelectedIndex].overrideSprite = Resources.Load<Sprite> ("Texture/NewMedia/bg_normal");
		TextMeshProUGUI text = bitrates [CurrentMovie.getInstance ().SelectedIndex].transform.FindChild ("TextMeshPro Text").GetComponent<TextMeshProUGUI> ();
		text.color = Constant.normalTextColor;
	}
}
