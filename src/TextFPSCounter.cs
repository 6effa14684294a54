/*
 * Averages frame rate over half-second windows of unscaled time and, while shown, writes it to a
 * label; F toggles showing.
 */
using UnityEngine;

public class TextFPSCounter : MonoBehaviour {
	
	const int targetFPS = 60;
	const float updateInterval = 0.5F;
	
	public UILabel text;
	public bool show;
	
	private int framesCount;
	private float framesTime;

	public int targetFramesCount = 90;

	void Start() {
		Application.targetFrameRate = targetFramesCount;
	}
	
	void Update() {
		
		if (Input.GetKeyDown(KeyCode.F)) {
			show = !show;
		}
		
		framesCount++;
		framesTime += Time.unscaledDeltaTime;
		
		if (framesTime > updateInterval) {
			if (text != null) {
				
				if (show) {
					
					float fps = framesCount / framesTime;
					
					text.text = string.Format("{0:F2} FPS", fps);
					
					// Green above 55 FPS, yellow above 30, otherwise red.
					text.color = fps > targetFPS - 5? Color.green : (fps > 30? Color.yellow : Color.red);
				} else {
					text.text = string.Empty;
				} 
			}
			
			// Counters reset even when the label is missing or hidden, so each window starts
			// fresh.
			framesCount = 0;
			framesTime = 0;
		}
	}
}
