// Part of the stand-in for the Unity engine: QualitySettings, kept as plain values.
namespace UnityEngine
{
	public enum ShadowQuality { Disable, HardOnly, All }

	public enum ShadowResolution { Low, Medium, High, VeryHigh }

	public enum ShadowmaskMode { Shadowmask, DistanceShadowmask }

	public static class QualitySettings
	{
		public static int qualityLevel { get; private set; } = 2;
		public static ShadowQuality shadows { get; set; } = ShadowQuality.All;
		public static ShadowResolution shadowResolution { get; set; } = ShadowResolution.Medium;
		public static ShadowmaskMode shadowmaskMode { get; set; } = ShadowmaskMode.Shadowmask;
		public static float shadowDistance { get; set; } = 40f;
		public static int shadowCascades { get; set; } = 2;
		public static int antiAliasing { get; set; }
		public static int masterTextureLimit { get; set; }
		public static int vSyncCount { get; set; } = 1;

		/// <summary>
		/// Only the index is stored here, while Unity also applies that level's shadow and other
		/// settings.
		/// </summary>
		public static void SetQualityLevel(int index) => qualityLevel = index;
	}
}
