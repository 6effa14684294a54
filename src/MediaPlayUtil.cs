/*
 * Gets movie and episode details ready before playback and starts the playback scene.
 * prepareDetailInfo requests the item detail when it is missing. When isEpi is set, it also
 * requests the episode detail if that episode is not stored yet. Details already stored cause no
 * request. playMedia checks connectivity, reports a play of the current movie and loads the scene
 * chosen by the movie's type.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using LitJson;

public class MediaPlayUtil : EpisodeInfoUtil
{
	protected void prepareDetailInfo(string movieCode, int episodeIndex, bool isEpi)
	{
		if (GlobalMediaInfo.getInstance().MovieDetailInfo.ContainsKey(movieCode))
		{
			// The item detail is present but the episode is missing, so only the episode request
			// runs.
			if (isEpi && !GlobalMediaInfo.getInstance().ifContainSubmovieDetailInfo(movieCode, episodeIndex))
			{
				StartCoroutine(LoadEpisodeURL(movieCode, episodeIndex));
			} 
		} 
		else
		{
			StartCoroutine(LoadItemDetail(movieCode, episodeIndex, isEpi));
		}
	}

	public IEnumerator LoadItemDetail(string code, int episodeIndex, bool isEpi)
	{
        string reqURL = SystemConfig.ItemDetailURL + "?code=" + code + "&version=" + VersionChecker.curVersion;

        WWW www = new WWW(reqURL);
        yield return www;
		
		bool success = processItemDetail(www, code);
		// The episode request has to wait for the item detail, because LoadEpisodeURL reads the
		// episode name from it.
		if (success  && isEpi && !GlobalMediaInfo.getInstance().ifContainSubmovieDetailInfo(code, episodeIndex))
			StartCoroutine(LoadEpisodeURL(code, episodeIndex));
	}

	public static bool processItemDetail(WWW www, string code)
	{
		bool success = false;

		if (string.IsNullOrEmpty(www.error))
		{
			string json = System.Text.Encoding.UTF8.GetString(www.bytes);
			if (json != string.Empty)
			{
				MovieDetail movieDetail = JsonUtils.jsonToItemDetail(json);
				if (movieDetail != null)
				{
					success = true;
					GlobalMediaInfo.getInstance().AddMovieDetailInfo(code, movieDetail);
				}
			}
		} 

		return success;
	}

	protected bool couldPlay()
	{
		string pcode = GlobalMediaInfo.getInstance().GetPCode(GlobalMediaInfo.getInstance().CurrentTabId);
		// Only tabs whose parent code is BDBFCode can play without a network connection. The
		// others show the network alert and refuse.
		if (pcode != SystemConfig.BDBFCode)
		{
			if (Application.internetReachability == NetworkReachability.NotReachable) {
				AlertTips.netBrokenTips();
				return false;
			}
		}
		return true;
	}

	protected void playMedia()
	{
        if (this.couldPlay())
        {
			EventReporter.reportImmPlay(CurrentMovie.getInstance().CurrentMv.code);			
            string scene = SystemConfig.getScene(CurrentMovie.getInstance().CurrentMv.type);
            SceneManager.LoadScene(scene);
            CameraRotationTrack.recordChangeScene(scene);
        }
    }
}
