// Stand-ins for Unity's assets and services: PlayerPrefs (in memory, written to one file that the host
// names), Resources (the prefabs the host registered, else blank named placeholders), and the assets
// that are not rebuilt here (sprites, materials, shaders, textures, sound clips), which are named
// placeholders.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, string> values = new Dictionary<string, string>();
		static string file;

		/// <summary>The file that Save writes and that is read back when it is set; none by default.</summary>
		public static string FilePath
		{
			get { return file; }
			set
			{
				file = value;
				values.Clear();
				if (file != null && File.Exists(file))
					foreach (var pair in JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file)))
						values[pair.Key] = pair.Value;
			}
		}

		internal static void Clear()
		{
			values.Clear();
			file = null;
		}

		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static void DeleteKey(string key) { values.Remove(key); }
		public static void DeleteAll() { values.Clear(); }

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { return values.TryGetValue(key, out var v) && int.TryParse(v, out var i) ? i : defaultValue; }
		public static void SetInt(string key, int value) { values[key] = value.ToString(); }

		public static float GetFloat(string key, float defaultValue = 0) { return values.TryGetValue(key, out var v) && float.TryParse(v, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var f) ? f : defaultValue; }
		public static void SetFloat(string key, float value) { values[key] = value.ToString("R", System.Globalization.CultureInfo.InvariantCulture); }

		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return values.TryGetValue(key, out var v) ? v : defaultValue; }
		public static void SetString(string key, string value) { values[key] = value; }

		public static void Save()
		{
			if (file != null) File.WriteAllText(file, JsonSerializer.Serialize(values));
		}
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
		static GameObject holder;

		/// <summary>Keeps a prefab under a path. The prefab is kept out of the scene: it gets no messages.</summary>
		public static void Register(string path, GameObject prefab)
		{
			if (!holder)
			{
				holder = new GameObject("Assets");
				holder.SetActive(false);
			}
			prefab.transform.SetParent(holder.transform, false);
			assets[path] = prefab;
		}

		internal static void Clear()
		{
			assets.Clear();
			holder = null;
		}

		public static Object Load(string path) { return Load<GameObject>(path); }

		public static T Load<T>(string path) where T : Object
		{
			if (!assets.TryGetValue(path, out var asset))
			{
				if (typeof(T) == typeof(GameObject))
				{
					var go = new GameObject(path.Split('/').Last());
					Register(path, go);
					asset = go;
				}
				else
				{
					asset = (Object)Activator.CreateInstance(typeof(T));
					asset.name = path.Split('/').Last();
					assets[path] = asset;
				}
			}
			return asset as T;
		}
	}

	public class ScriptableObject : Object
	{
	}

	public class Sprite : Object
	{
	}

	public class Material : Object
	{
	}

	public class Shader : Object
	{
	}

	public class AudioClip : Object
	{
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}
}
