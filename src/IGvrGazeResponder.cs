/// Handles gaze events on a component.
public interface IGvrGazeResponder {
	/// Called when pointer enters the GameObject.
	void OnGazeEnter();

	/// Called when pointer exits the GameObject.
	void OnGazeExit();

	/// Called when a trigger event is initiated. This is practially when
	/// the user presses the gaze button.
	void OnGazeTrigger();
}
