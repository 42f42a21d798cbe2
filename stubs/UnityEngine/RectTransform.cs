// Part of the stand-in for the Unity engine: RectTransform (a UI element's rectangle) and
// RectTransformUtility. UI positions are in screen pixels; the anchored position is the local
// position (anchors at the parent's centre).
namespace UnityEngine
{
	public class RectTransform : Transform
	{
		public Vector2 anchoredPosition
		{
			get => localPosition;
			set => localPosition = new Vector3(value.x, value.y, localPosition.z);
		}

		public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
		public Vector2 offsetMin { get; set; }
		public Vector2 offsetMax { get; set; }
	}

	public static class RectTransformUtility
	{
		// The screen point relative to the rectangle's position (an overlay canvas: world = pixels).
		public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
		{
			localPoint = screenPoint - (Vector2)rect.position;
			return true;
		}
	}
}
