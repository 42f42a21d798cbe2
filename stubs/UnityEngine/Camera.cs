// Part of the stand-in for the Unity engine: Camera. Nothing is drawn; ScreenToWorldPoint maps the
// 1080-pixel-wide screen linearly onto the 20-unit-wide field (y with the same scale, z kept).
namespace UnityEngine
{
	public enum DepthTextureMode { None = 0, Depth = 1 }

	public class Camera : Behaviour
	{
		const float UnitsPerPixel = 20f / 1080f;

		// The first enabled camera tagged "MainCamera" in an active object.
		public static Camera main
		{
			get
			{
				foreach (Camera c in Engine.FindObjects<Camera>())
					if (c.enabled && c.CompareTag("MainCamera")) return c;
				return null;
			}
		}

		public int pixelWidth => Screen.width;
		public int pixelHeight => Screen.height;

		public DepthTextureMode depthTextureMode { get; set; }

		public Vector3 ScreenToWorldPoint(Vector3 position) =>
			new Vector3(position.x * UnitsPerPixel, position.y * UnitsPerPixel, position.z);
	}
}
