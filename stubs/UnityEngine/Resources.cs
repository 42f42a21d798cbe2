// Part of the stand-in for the Unity engine: Resources and TextAsset. A GameObject comes from the
// host's prefab provider (Host.PrefabProvider; null where it has none). A TextAsset is read from the
// program's Resources/ folder (<path>.json or <path>.txt). Any other asset is a blank placeholder
// named after its path. Results are cached per path and type.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		public TextAsset(string text) { this.text = text; }

		public string text { get; } = "";

		public override string ToString() => text;
	}

	public static class Resources
	{
		static readonly Dictionary<(string, Type), Object> cache = new Dictionary<(string, Type), Object>();

		public static Object Load(string path) => Load(path, typeof(GameObject));

		public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

		public static Object Load(string path, Type type)
		{
			if (cache.TryGetValue((path, type), out Object found) && found != null) return found;
			Object asset;
			if (type == typeof(GameObject) || type == typeof(Object))
				asset = Host.PrefabProvider == null ? null : Engine.AsAssets(() => Host.PrefabProvider(path));
			else if (type == typeof(TextAsset))
				asset = ReadText(path);
			else
			{
				asset = (Object)Activator.CreateInstance(type, true);
				asset.name = path;
			}
			if (asset != null) cache[(path, type)] = asset;
			return asset;
		}

		static TextAsset ReadText(string path)
		{
			foreach (string ext in new[] { ".json", ".txt" })
			{
				string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ext);
				if (File.Exists(file)) return new TextAsset(File.ReadAllText(file)) { name = path };
			}
			return null;
		}

		// Cached assets are destroyed and forgotten.
		internal static void Reset()
		{
			foreach (Object o in cache.Values) o.destroyed = true;
			cache.Clear();
		}
	}
}
