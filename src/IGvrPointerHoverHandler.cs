using UnityEngine.EventSystems;

/// Interface for reacting to pointer hover events, typically used in Gaze-based
/// input.
public interface IGvrPointerHoverHandler : IEventSystemHandler {
	/// Called repeatedly while a pointer is hovering over this object.
	void OnGvrPointerHover(PointerEventData eventData);
}
