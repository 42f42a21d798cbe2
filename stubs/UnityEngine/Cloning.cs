// Part of the stand-in for the Unity engine: Instantiate, and what Unity's serializer does to a
// script's fields. Serialized fields are the public or [SerializeField] ones that are not static,
// readonly or [NonSerialized], of a type Unity serializes. Built-in engine components have all their
// fields copied.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class Cloning
	{
		const int DepthLimit = 10;
		static readonly object NotCopied = new object();

		// Clones the object's whole tree, copies component fields (references into the tree point at
		// the clones), names the root "...(Clone)", places it, then Awake/OnEnable run.
		internal static Object Instantiate(Object original, Transform parent, Vector3? position, Quaternion? rotation)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;

			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject root = CloneTree(source, map);
			foreach (var pair in new List<KeyValuePair<object, object>>(map))
				if (pair.Key is Component c && !(c is Transform))
				{
					CopyFields(c, pair.Value, c.GetType(), map, 0);
					ApplySerializerDefaults((Component)pair.Value);
				}
			root.name = source.name + "(Clone)";

			Transform rt = root.transform, st = source.transform;
			if (parent != null) rt.Link(parent);
			if (position.HasValue)
			{
				rt.position = position.Value;
				rt.rotation = rotation.Value;
			}
			else if (parent == null)
			{
				rt.position = st.position;
				rt.rotation = st.rotation;
			}

			Engine.RefreshTree(root);
			return (Object)map[original];
		}

		static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
		{
			Transform st = source.transform;
			var go = st is RectTransform ? new GameObject(source.name, typeof(RectTransform)) : new GameObject(source.name);
			go.layer = source.layer;
			go.tag = source.tag;
			go.activeFlag = source.activeFlag;
			map[source] = go;

			Transform t = go.transform;
			map[st] = t;
			t.localPosition = st.localPosition;
			t.localRotation = st.localRotation;
			t.localScale = st.localScale;
			if (st is RectTransform sr && t is RectTransform tr)
			{
				tr.sizeDelta = sr.sizeDelta;
				tr.offsetMin = sr.offsetMin;
				tr.offsetMax = sr.offsetMax;
			}

			foreach (Component c in source.components)
			{
				if (c is Transform || c.destroyed) continue;
				var copy = (Component)Activator.CreateInstance(c.GetType(), true);
				go.Attach(copy);
				if (c is Behaviour b) ((Behaviour)copy).enabledFlag = b.enabledFlag;
				map[c] = copy;
			}

			foreach (Transform child in st.children)
				CloneTree(child.gameObject, map).transform.Link(t);
			return go;
		}

		static void CopyFields(object from, object to, Type type, Dictionary<object, object> map, int depth)
		{
			foreach (FieldInfo f in SerializedFields(type))
			{
				object value = CopyValue(f.GetValue(from), map, depth);
				if (value != NotCopied) f.SetValue(to, value);
			}
		}

		static object CopyValue(object value, Dictionary<object, object> map, int depth)
		{
			if (value == null) return null;
			if (value is Object o) return map.TryGetValue(o, out object clone) ? clone : o;
			Type t = value.GetType();
			if (t.IsPrimitive || t.IsEnum || value is string || value is decimal) return value;
			if (depth >= DepthLimit) return null;
			if (t.IsArray)
			{
				var a = (Array)value;
				Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) copy.SetValue(CopyElement(a.GetValue(i), map, depth), i);
				return copy;
			}
			if (IsList(t))
			{
				var copy = (IList)Activator.CreateInstance(t);
				foreach (object item in (IList)value) copy.Add(CopyElement(item, map, depth));
				return copy;
			}
			if (t.IsValueType)
			{
				if (t.Assembly == typeof(Object).Assembly || !IsSerializableType(t)) return value;
				object boxed = RuntimeHelpers.GetUninitializedObject(t);
				CopyFields(value, boxed, t, map, depth + 1);
				return boxed;
			}
			if (IsSerializableType(t))
			{
				// The copy is made from the value's runtime type. Unity's serializer, without
				// SerializeReference, stores a field by its declared type, so a derived instance
				// in a base-typed field comes back as the base type there.
				object copy = Create(t);
				CopyFields(value, copy, t, map, depth + 1);
				return copy;
			}
			return NotCopied;
		}

		static object CopyElement(object item, Dictionary<object, object> map, int depth)
		{
			object copy = CopyValue(item, map, depth + 1);
			return copy == NotCopied ? item : copy;
		}

		// Unity's defaults for a new or cloned script: null serialized fields, and null list/array
		// elements, of [Serializable] classes (not engine objects) get new instances.
		internal static void ApplySerializerDefaults(Component c)
		{
			if (c.GetType().Assembly != typeof(Object).Assembly) FillDefaults(c, c.GetType(), 0);
		}

		static void FillDefaults(object target, Type type, int depth)
		{
			if (depth >= DepthLimit) return;
			foreach (FieldInfo f in SerializedFields(type))
			{
				Type ft = f.FieldType;
				object value = f.GetValue(target);
				if (IsPlainClass(ft))
				{
					if (value == null)
					{
						value = Create(ft);
						f.SetValue(target, value);
					}
					FillDefaults(value, ft, depth + 1);
				}
				else if (value is IList list && IsPlainClass(ElementType(ft)))
				{
					Type et = ElementType(ft);
					for (int i = 0; i < list.Count; i++)
					{
						if (list[i] == null) list[i] = Create(et);
						FillDefaults(list[i], et, depth + 1);
					}
				}
			}
		}

		// --- Which fields and types the serializer takes ---

		static readonly Dictionary<Type, List<FieldInfo>> fieldCache = new Dictionary<Type, List<FieldInfo>>();

		internal static List<FieldInfo> SerializedFields(Type type)
		{
			if (fieldCache.TryGetValue(type, out var cached)) return cached;
			var list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(object) && !IsEngineBase(t); t = t.BaseType)
			{
				bool engine = t.Assembly == typeof(Object).Assembly && typeof(Component).IsAssignableFrom(t);
				foreach (FieldInfo f in t.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly))
				{
					if (engine || IsSerializedField(f)) list.Add(f);
				}
			}
			fieldCache[type] = list;
			return list;
		}

		static bool IsEngineBase(Type t) =>
			t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(Transform);

		internal static bool IsSerializedField(FieldInfo f) =>
			(f.IsPublic || f.IsDefined(typeof(SerializeField), true))
			&& !f.IsInitOnly && !f.IsLiteral && !f.IsDefined(typeof(NonSerializedAttribute), false)
			&& IsSerializableType(f.FieldType);

		internal static bool IsSerializableType(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal)) return true;
			if (typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return t.GetArrayRank() == 1 && IsElementType(t.GetElementType());
			if (IsList(t)) return IsElementType(ElementType(t));
			if (t.Assembly == typeof(object).Assembly) return false;   // .NET's own types (Dictionary, DateTime...)
			if (t.IsValueType) return !t.IsGenericType && (t.Assembly == typeof(Object).Assembly || t.IsDefined(typeof(SerializableAttribute), false));
			return IsPlainClass(t);
		}

		static bool IsElementType(Type t) => !t.IsArray && !IsList(t) && IsSerializableType(t);

		// A [Serializable] class that is not an engine object.
		static bool IsPlainClass(Type t) =>
			t != null && t.IsClass && !t.IsAbstract && t.Assembly != typeof(object).Assembly && !typeof(Object).IsAssignableFrom(t)
			&& !typeof(Delegate).IsAssignableFrom(t) && !t.IsArray && !IsList(t)
			&& t.IsDefined(typeof(SerializableAttribute), false);

		internal static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

		internal static Type ElementType(Type t) => t.IsArray ? t.GetElementType() : IsList(t) ? t.GetGenericArguments()[0] : null;

		internal static object Create(Type t) =>
			t.GetConstructor(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, Type.EmptyTypes, null) != null
				? Activator.CreateInstance(t, true)
				: RuntimeHelpers.GetUninitializedObject(t);
	}
}
