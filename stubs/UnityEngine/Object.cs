// Part of the stand-in for the Unity engine: the base of every engine object, with Unity's "fake null".
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Object
	{
		string objectName = "";

		// Set once the engine has destroyed the object; from then on it compares equal to null.
		internal bool destroyed;

		public string name
		{
			get => GetObjectName();
			set => SetObjectName(value);
		}

		internal virtual string GetObjectName() => objectName;
		internal virtual void SetObjectName(string value) => objectName = value;

		public override string ToString() => $"{name} ({GetType().FullName})";

		// A destroyed object (and a real null) is "null".
		static bool IsNull(Object o) => (object)o == null || o.destroyed;

		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) => !(a == b);

		public static implicit operator bool(Object o) => !IsNull(o);

		public override bool Equals(object other) => other is Object o ? this == o : other == null && IsNull(this);
		public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);

		// --- Instantiate ---

		public static Object Instantiate(Object original) => Cloning.Instantiate(original, null, null, null);
		public static Object Instantiate(Object original, Transform parent) => Cloning.Instantiate(original, parent, null, null);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Cloning.Instantiate(original, null, position, rotation);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) => Cloning.Instantiate(original, parent, position, rotation);

		public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);
		public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Instantiate((Object)original, parent);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Instantiate((Object)original, position, rotation);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Instantiate((Object)original, position, rotation, parent);

		// --- Destroy ---

		// The object goes at the end of the current frame, or once t seconds of scaled time have passed.
		public static void Destroy(Object obj) => Destroy(obj, 0f);
		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj)) return;
			Engine.ScheduleDestroy(obj, t);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.keptOnLoad = true;
		}

		// --- Finding ---

		public static T[] FindObjectsOfType<T>() where T : Object => new List<T>(Engine.FindObjects<T>()).ToArray();
	}
}

namespace UnityEngine
{
	public class UnityException : System.Exception
	{
		public UnityException(string message) : base(message) { }
	}
}
