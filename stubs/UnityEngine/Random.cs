// Part of the stand-in for the Unity engine: Random.
namespace UnityEngine
{
	public static class Random
	{
		static readonly System.Random rng = new System.Random();

		// Inclusive of both ends, as Unity's float version.
		public static float Range(float min, float max) => min + (float)rng.NextDouble() * (max - min);

		// max is exclusive (unless min == max), as Unity's int version.
		public static int Range(int min, int max) => min < max ? rng.Next(min, max) : min;
	}
}
