/*
 * Fetches the play data for one episode of a movie whose detail is already stored, and sends the
 * episode's name from that detail as the query value. processEpisodeDetail parses the reply,
 * stores it as sub-movie detail and returns whether that succeeded.
 */
using System.Collections;
using LitJson;
using UnityEngine;

public class EpisodeInfoUtil : SelectedUtil
{
	public override void Todo()
	{
	}

	public IEnumerator LoadEpisodeURL(string code, int episode)
	{
		MovieDetail detail = GlobalMediaInfo.getInstance().MovieDetailInfo[code];
		string reqURL = SystemConfig.PlayUrl + "?code=" + code + "&episode=" + WWW.EscapeURL(detail.episodesInfo[episode].name) + "&version=" + VersionChecker.curVersion;

		WWW www = new WWW(reqURL);
		yield return www;
		bool success = processEpisodeDetail(www, code, episode);			
		www.Dispose();
		if (success) Debug.Log("LoadEpisodeURL: code: " + code + " episode: " + episode);
	}

	public static bool processEpisodeDetail(WWW www, string code, int episode)
	{
		bool success = false;
		
		// A network error, an empty body or a detail that cannot be parsed leaves the store
		// unchanged and returns false.
		if (string.IsNullOrEmpty(www.error))
		{
			string json = System.Text.Encoding.UTF8.GetString(www.bytes);
			if (json != string.Empty)
			{
				MovieDetail movieDetail = JsonUtils.jsonToEpisodeDetail(json);
				if (movieDetail != null)
				{
					success = true;
					GlobalMediaInfo.getInstance().AddSubmovieDetailInfo(code, episode, movieDetail);
				}
			}
		} 
		
		return success;
	}
}
