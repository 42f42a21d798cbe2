// Part of the stand-in for the Unity engine: input, whose state the host sets (Host.SetKey,
// SetMouse, SetTouches, SetAcceleration). Down/up edges show during the first frame after a change.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		Escape = 27,
	}

	public struct Touch
	{
		public Vector2 position { get; set; }
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		static bool mouse, mouseBefore;
		static Touch[] touchList = new Touch[0];

		public static Vector3 mousePosition { get; private set; }
		public static Vector3 acceleration { get; private set; }
		public static Touch[] touches => (Touch[])touchList.Clone();
		public static int touchCount => touchList.Length;

		public static bool GetKey(KeyCode key) => keys.Contains(key);

		// Only button 0 is ever pressed.
		public static bool GetMouseButton(int button) => button == 0 && mouse;
		public static bool GetMouseButtonDown(int button) => button == 0 && mouse && !mouseBefore;
		public static bool GetMouseButtonUp(int button) => button == 0 && !mouse && mouseBefore;

		internal static void SetKey(KeyCode key, bool held)
		{
			if (held) keys.Add(key);
			else keys.Remove(key);
		}

		internal static void SetMouse(Vector3 position, bool held)
		{
			mousePosition = position;
			mouse = held;
		}

		internal static void SetTouches(Touch[] list) => touchList = (Touch[])(list ?? new Touch[0]).Clone();

		internal static void SetAcceleration(Vector3 a) => acceleration = a;

		// The state at the end of a frame is what the next frame's edges compare with.
		internal static void EndFrame()
		{
			mouseBefore = mouse;
		}

		internal static void Reset()
		{
			keys.Clear();
			mouse = mouseBefore = false;
			mousePosition = Vector3.zero;
			acceleration = Vector3.zero;
			touchList = new Touch[0];
		}
	}
}
