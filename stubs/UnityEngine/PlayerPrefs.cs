// Part of the stand-in for the Unity engine: PlayerPrefs, written through to
// <Application.persistentDataPath>/PlayerPrefs.json on every change.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;

		static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

		static Dictionary<string, string> Values
		{
			get
			{
				if (values == null)
				{
					values = File.Exists(FilePath)
						? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath))
						: new Dictionary<string, string>();
				}
				return values;
			}
		}

		public static bool HasKey(string key) => Values.ContainsKey(key);

		public static string GetString(string key) => Values.TryGetValue(key, out string v) ? v : "";

		public static void SetString(string key, string value)
		{
			Values[key] = value;
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(FilePath, JsonSerializer.Serialize(values, new JsonSerializerOptions { WriteIndented = true, Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping }));
		}

		// Forgets what was read; the next use reads the file again.
		internal static void DropCache() => values = null;
	}
}
