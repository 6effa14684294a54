using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class MediaPicInit : MonoBehaviour {
	[SerializeField]
	private RawImage bigPic;

	/// <summary>
	/// Shows the bundled placeholder until the poster loads; if the load fails, the placeholder
	/// stays. An earlier title's load still running is stopped.
	/// </summary>
	public void ReInit(string picURL){
		bigPic.texture = Resources.Load<Texture> ("mediapage");
		StopAllCoroutines ();
		
		StartCoroutine (LoadMovieImg(picURL));
	}

	IEnumerator LoadMovieImg(string picUrl){
		string filePath = ImageLoader.getInstance ().GetImageFilePath (picUrl);

		WWW www = new WWW (filePath);
		yield return www;

		if (string.IsNullOrEmpty (www.error)) {
			bigPic.texture = www.texture;
			// Clamp prevents edge pixels from wrapping across the poster border.
			bigPic.mainTexture.wrapMode = UnityEngine.TextureWrapMode.Clamp; 
		}
	}
}
