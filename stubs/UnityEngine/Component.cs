// Part of the stand-in for the Unity engine: components attached to a GameObject, and Behaviour.
namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject owner;

		public GameObject gameObject => owner;
		public Transform transform => owner?.transform;

		public string tag
		{
			get => owner.tag;
			set => owner.tag = value;
		}

		internal override string GetObjectName() => owner != null ? owner.name : base.GetObjectName();
		internal override void SetObjectName(string value)
		{
			if (owner != null) owner.name = value;
			else base.SetObjectName(value);
		}

		public bool CompareTag(string tag) => owner.CompareTag(tag);

		public T GetComponent<T>() => owner.GetComponent<T>();
		public T[] GetComponents<T>() => owner.GetComponents<T>();
		public T GetComponentInChildren<T>(bool includeInactive = false) => owner.GetComponentInChildren<T>(includeInactive);
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => owner.GetComponentsInChildren<T>(includeInactive);
	}

	public class Behaviour : Component
	{
		internal bool enabledFlag = true;

		public bool enabled
		{
			get => enabledFlag;
			set
			{
				if (enabledFlag == value) return;
				enabledFlag = value;
				Engine.Refresh(this);
			}
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
}
