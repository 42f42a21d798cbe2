// Part of the stand-in for the Unity engine: LayerMask, a bit mask of layers.
using System;

namespace UnityEngine
{
	[Serializable]
	public struct LayerMask
	{
		public int value;

		public static implicit operator LayerMask(int bits) => new LayerMask { value = bits };
	}
}
