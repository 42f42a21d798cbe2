// Part of the stand-in for the Unity engine: components attached to a GameObject, and Behaviour.
namespace UnityEngine
{
	public class Component : Object
	{
		/// <summary>
		/// Null when the component belongs to no GameObject, which Unity never allows; its name
		/// then is kept on the object itself.
		/// </summary>
		internal GameObject owner;

		public GameObject gameObject => owner;
		public Transform transform => owner?.transform;

		internal override string GetObjectName() => owner != null ? owner.name : base.GetObjectName();
		internal override void SetObjectName(string value)
		{
			if (owner != null) owner.name = value;
			else base.SetObjectName(value);
		}

		public bool CompareTag(string tag) => owner.CompareTag(tag);

		public T GetComponent<T>() => owner.GetComponent<T>();
		public T[] GetComponentsInChildren<T>() => owner.GetComponentsInChildren<T>();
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
