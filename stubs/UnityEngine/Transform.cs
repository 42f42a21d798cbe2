// Part of the stand-in for the Unity engine: Transform, the place of an object in the hierarchy.
// World position = parent's world position + local position (no rotation or scale is applied);
// rotation and scale are kept as set.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = Vector3.one;

		public Vector3 position
		{
			get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
			set => localPosition = parentTransform == null ? value : value - parentTransform.position;
		}

		public Quaternion rotation
		{
			get => localRotation;
			set => localRotation = value;
		}

		public Transform parent
		{
			get => parentTransform;
			set => SetParent(value, true);
		}

		public Transform root => parentTransform == null ? this : parentTransform.root;

		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (p == parentTransform) return;
			for (Transform t = p; t != null; t = t.parentTransform)
				if (t == this) throw new InvalidOperationException("A transform cannot be its own ancestor.");
			Vector3 world = position;
			parentTransform?.children.Remove(this);
			parentTransform = p;
			p?.children.Add(this);
			if (worldPositionStays) position = world;
			Engine.RefreshTree(gameObject);
		}

		// Parenting while a clone is assembled: no position change, no lifecycle.
		internal void Link(Transform p)
		{
			parentTransform?.children.Remove(this);
			parentTransform = p;
			p.children.Add(this);
		}

		public int childCount => children.Count;

		public Transform GetChild(int index)
		{
			if (index < 0 || index >= children.Count) throw new UnityException("Transform child out of bounds");
			return children[index];
		}

		// A direct child by name (also inactive ones); "a/b" walks down a path.
		public Transform Find(string n)
		{
			Transform t = this;
			foreach (string part in n.Split('/'))
			{
				t = t.children.Find(c => c.name == part);
				if (t == null) return null;
			}
			return t;
		}

		// Like Unity's: reads the child list afresh on each step.
		public IEnumerator GetEnumerator()
		{
			for (int i = 0; i < children.Count; i++) yield return children[i];
		}

		// Used when a RectTransform replaces the plain Transform of an object.
		internal void TakeOver(Transform old)
		{
			parentTransform = old.parentTransform;
			if (parentTransform != null) parentTransform.children[parentTransform.children.IndexOf(old)] = this;
			children.AddRange(old.children);
			foreach (Transform c in children) c.parentTransform = this;
			old.children.Clear();
			localPosition = old.localPosition;
			localRotation = old.localRotation;
			localScale = old.localScale;
		}
	}
}
