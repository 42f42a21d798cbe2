// Part of the stand-in for the Unity engine: JsonUtility. Like Unity's, it writes and reads the
// serialized fields (public or [SerializeField]; not static, readonly or [NonSerialized]): numbers,
// bools, strings, enums (as numbers), [Serializable] classes and structs, arrays and List<T>.
// A null string is written as "", a null list as [], a null nested object as one with default values.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine
{
	public static class JsonUtility
	{
		static readonly JsonSerializerOptions StringOptions = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

		public static string ToJson(object obj)
		{
			if (obj == null) return "";
			var sb = new StringBuilder();
			WriteObject(sb, obj, obj.GetType());
			return sb.ToString();
		}

		public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));

		public static object FromJson(string json, Type type)
		{
			if (string.IsNullOrEmpty(json)) return null;
			using (JsonDocument doc = JsonDocument.Parse(json))
			{
				object target = Cloning.Create(type);
				// For a root that is not a JSON object, such as an array, ReadObject sets no field
				// and the created target is returned, whereas Unity throws an ArgumentException.
				ReadObject(doc.RootElement, target, type);
				return target;
			}
		}

		// Serialized fields, base class fields first.
		static List<FieldInfo> Fields(Type type)
		{
			var chain = new List<Type>();
			for (Type t = type; t != null && t != typeof(object) && t != typeof(MonoBehaviour); t = t.BaseType) chain.Insert(0, t);
			var list = new List<FieldInfo>();
			foreach (Type t in chain)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly))
					if (Cloning.IsSerializedField(f)) list.Add(f);
			return list;
		}

		// --- Writing ---

		static void WriteObject(StringBuilder sb, object obj, Type type)
		{
			sb.Append('{');
			bool first = true;
			foreach (FieldInfo f in Fields(type))
			{
				if (!first) sb.Append(',');
				first = false;
				sb.Append(JsonSerializer.Serialize(f.Name, StringOptions)).Append(':');
				WriteValue(sb, obj == null ? null : f.GetValue(obj), f.FieldType);
			}
			sb.Append('}');
		}

		static void WriteValue(StringBuilder sb, object value, Type type)
		{
			if (type == typeof(string)) sb.Append(JsonSerializer.Serialize((string)value ?? "", StringOptions));
			else if (type == typeof(bool)) sb.Append((bool)value ? "true" : "false");
			else if (type == typeof(float)) sb.Append(((float)value).ToString("R", CultureInfo.InvariantCulture));
			else if (type == typeof(double)) sb.Append(((double)value).ToString("R", CultureInfo.InvariantCulture));
			else if (type.IsEnum) sb.Append(Convert.ToInt64(value).ToString(CultureInfo.InvariantCulture));
			else if (type.IsPrimitive || type == typeof(decimal)) sb.Append(Convert.ToString(value, CultureInfo.InvariantCulture));
			else if (type.IsArray || Cloning.IsList(type))
			{
				Type et = Cloning.ElementType(type);
				sb.Append('[');
				bool first = true;
				foreach (object item in (IEnumerable)value ?? new object[0])
				{
					if (!first) sb.Append(',');
					first = false;
					WriteValue(sb, item, et);
				}
				sb.Append(']');
			}
			else WriteObject(sb, value, type);
		}

		// --- Reading ---

		static void ReadObject(JsonElement e, object target, Type type)
		{
			if (e.ValueKind != JsonValueKind.Object) return;
			foreach (FieldInfo f in Fields(type))
				if (e.TryGetProperty(f.Name, out JsonElement v))
				{
					object value = ReadValue(v, f.FieldType, f.GetValue(target));
					if (value != null || !f.FieldType.IsValueType) f.SetValue(target, value);
				}
		}

		static object ReadValue(JsonElement e, Type type, object existing)
		{
			if (type == typeof(string)) return e.ValueKind == JsonValueKind.String ? e.GetString() : existing;
			if (type == typeof(bool)) return e.ValueKind == JsonValueKind.True || e.ValueKind == JsonValueKind.False ? e.GetBoolean() : existing;
			if (type.IsEnum) return e.ValueKind == JsonValueKind.Number ? Enum.ToObject(type, e.GetInt64()) : existing;
			if (type.IsPrimitive || type == typeof(decimal))
				return e.ValueKind == JsonValueKind.Number ? Convert.ChangeType(e.GetDouble(), type, CultureInfo.InvariantCulture) : existing;
			if (type.IsArray || Cloning.IsList(type))
			{
				if (e.ValueKind != JsonValueKind.Array) return existing;
				Type et = Cloning.ElementType(type);
				var items = new List<object>();
				foreach (JsonElement item in e.EnumerateArray()) items.Add(ReadValue(item, et, et.IsValueType ? Activator.CreateInstance(et) : null));
				if (type.IsArray)
				{
					Array a = Array.CreateInstance(et, items.Count);
					for (int i = 0; i < items.Count; i++) a.SetValue(items[i], i);
					return a;
				}
				var list = (IList)Activator.CreateInstance(type);
				foreach (object item in items) list.Add(item);
				return list;
			}
			object target = Cloning.Create(type);
			ReadObject(e, target, type);
			return target;
		}
	}
}
