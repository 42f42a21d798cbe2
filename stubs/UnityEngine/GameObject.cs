// Part of the stand-in for the Unity engine: GameObject, a named, activatable holder of components.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeFlag = true;
		internal bool isAsset;      // made by the host's prefab provider: outside the scene, no lifecycle
		internal bool keptOnLoad;   // DontDestroyOnLoad (on a root object)

		string tagName = "Untagged";

		public GameObject() : this("New Game Object") { }

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			isAsset = Engine.MakingAssets;
			bool rect = Array.Exists(components ?? Type.EmptyTypes, t => typeof(RectTransform).IsAssignableFrom(t));
			Attach(rect ? new RectTransform() : new Transform());
			Engine.Register(this);
			foreach (Type t in components ?? Type.EmptyTypes)
				if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
		}

		public Transform transform { get; private set; }
		public GameObject gameObject => this;

		public int layer { get; set; }

		public string tag
		{
			get => tagName;
			// Any string is accepted here, while Unity throws when the tag is not defined in its
			// tag list.
			set => tagName = value;
		}

		public bool CompareTag(string tag) => tagName == tag;

		// --- Activity ---

		public bool activeSelf => activeFlag;

		public bool activeInHierarchy => activeFlag && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		[Obsolete("Use activeSelf / activeInHierarchy / SetActive")]
		public bool active => activeInHierarchy;

		public void SetActive(bool value)
		{
			if (activeFlag == value) return;
			activeFlag = value;
			Engine.RefreshTree(this);
		}

		// --- Components ---

		internal void Attach(Component c)
		{
			c.owner = this;
			if (c is Transform t)
			{
				if (transform != null) components.Remove(transform);
				components.Insert(0, t);
				transform = t;
			}
			else components.Add(c);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component AddComponent(Type type)
		{
			foreach (RequireComponent req in type.GetCustomAttributes<RequireComponent>(true))
				if (GetComponent(req.m_Type0) == null) AddComponent(req.m_Type0);

			if (typeof(Transform).IsAssignableFrom(type))
			{
				// Only the swap of a plain Transform for a RectTransform is meaningful.
				if (type.IsInstanceOfType(transform)) return transform;
				var rect = (Transform)Activator.CreateInstance(type, true);
				rect.TakeOver(transform);
				Attach(rect);
				return rect;
			}

			var c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			Cloning.ApplySerializerDefaults(c);
			Engine.Refresh(c);
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
				if (c is T t && !c.destroyed) return t;
			return default;
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (type.IsInstanceOfType(c) && !c.destroyed) return c;
			return null;
		}

		public T[] GetComponents<T>()
		{
			var list = new List<T>();
			foreach (Component c in components)
				if (c is T t && !c.destroyed) list.Add(t);
			return list.ToArray();
		}

		public T[] GetComponentsInChildren<T>()
		{
			var list = new List<T>();
			Collect(this, list);
			return list.ToArray();
		}

		static void Collect<T>(GameObject go, List<T> list)
		{
			if (!go.activeInHierarchy) return;
			foreach (Component c in go.components)
				if (c is T t && !c.destroyed) list.Add(t);
			foreach (Transform child in go.transform)
				Collect(child.gameObject, list);
		}

		// --- Messages ---

		public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
		public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);

		// Calls the named method (public or not) on every MonoBehaviour of this object.
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			if (activeInHierarchy)
			{
				foreach (Component c in components.ToArray())
				{
					if (!(c is MonoBehaviour mb) || c.destroyed) continue;
					MethodInfo m = Engine.FindMessage(c.GetType(), methodName, value);
					if (m == null) continue;
					received = true;
					object[] args = m.GetParameters().Length == 1 ? new[] { value } : null;
					Engine.Call(mb, m, args);
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError($"SendMessage {methodName} has no receiver!");
		}

		// --- Finding ---

		// The first active object with that name.
		public static GameObject Find(string name)
		{
			// Only each object's own name is compared, so a name containing '/' is not walked as a
			// hierarchy path the way Unity does.
			foreach (GameObject go in Engine.SceneObjects())
				if (go.name == name && go.activeInHierarchy) return go;
			return null;
		}
	}
}
