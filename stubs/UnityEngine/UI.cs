// Part of the stand-in for the Unity engine: UI components. They only record the values set on
// them; a button's onClick calls its listeners when invoked.
using UnityEngine.Events;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public class Graphic : MonoBehaviour
	{
		public Color color = Color.white;

		public RectTransform rectTransform => transform as RectTransform;
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Image : Graphic
	{
		public Sprite sprite;
		public float fillAmount = 1f;
	}

	public class Selectable : MonoBehaviour
	{
		public bool interactable = true;
	}

	public class Button : Selectable
	{
		[System.Serializable]
		public class ButtonClickedEvent : UnityEvent { }

		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}

	public class Slider : Selectable
	{
		public float value;
	}

	public class GridLayoutGroup : MonoBehaviour
	{
		public TextAnchor childAlignment;
	}
}
