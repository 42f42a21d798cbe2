// Part of the stand-in for the Unity engine: events that call their listeners.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	[Serializable]
	public class UnityEvent
	{
		[NonSerialized]
		private List<UnityAction> listeners;

		public void AddListener(UnityAction call)
		{
			if (listeners == null) listeners = new List<UnityAction>();
			listeners.Add(call);
		}

		public void Invoke()
		{
			if (listeners == null) return;
			foreach (UnityAction call in listeners.ToArray())
				call();
		}
	}
}
