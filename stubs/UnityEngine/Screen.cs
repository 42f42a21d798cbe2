// Part of the stand-in for the Unity engine: the screen, 1080 x 1920 pixels.
namespace UnityEngine
{
	public static class Screen
	{
		public static int width => 1080;
		public static int height => 1920;
	}
}
