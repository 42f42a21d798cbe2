// Part of the stand-in for the Unity engine: rendering settings that components only record.
namespace UnityEngine.Rendering
{
	public enum ShadowCastingMode { Off, On }
}
