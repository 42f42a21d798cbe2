// Part of the stand-in for the Unity engine: pointer events and their handler interfaces; the host
// makes the events and calls the handlers.
namespace UnityEngine.EventSystems
{
	public class PointerEventData
	{
		public Vector2 position;
		public Camera pressEventCamera;
	}

	public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }

	public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }

	public interface IDragHandler { void OnDrag(PointerEventData eventData); }
}
