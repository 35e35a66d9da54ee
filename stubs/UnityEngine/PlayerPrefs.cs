// Stand-in for the Unity engine's API (UnityEngine): PlayerPrefs, kept in a JSON file under persistentDataPath. Not the engine.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		// Each value is stored as its type letter, ':' and its invariant text, e.g. "i:3".
		static Dictionary<string, string> prefs;

		static PlayerPrefs()
		{
			EngineHost.Resetting += () => prefs = null;
		}

		static string FilePath
		{
			get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); }
		}

		static Dictionary<string, string> Prefs
		{
			get
			{
				if (prefs == null)
				{
					prefs = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new Dictionary<string, string>();
				}
				return prefs;
			}
		}

		static string Get(string key, char type)
		{
			string v;
			return Prefs.TryGetValue(key, out v) && v[0] == type ? v.Substring(2) : null;
		}

		static void Set(string key, char type, string value)
		{
			Prefs[key] = type + ":" + value;
			// Every change rewrites the whole file at once. Unity keeps changes in memory until
			// PlayerPrefs.Save is called or the application quits.
			Save();
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			string v = Get(key, 'i');
			return v == null ? defaultValue : int.Parse(v, CultureInfo.InvariantCulture);
		}

		public static string GetString(string key, string defaultValue = "")
		{
			return Get(key, 's') ?? defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			Set(key, 'i', value.ToString(CultureInfo.InvariantCulture));
		}

		public static void SetString(string key, string value)
		{
			Set(key, 's', value);
		}

		public static bool HasKey(string key)
		{
			return Prefs.ContainsKey(key);
		}

		public static void DeleteKey(string key)
		{
			Prefs.Remove(key);
			Save();
		}

		public static void DeleteAll()
		{
			Prefs.Clear();
			Save();
		}

		static void Save()
		{
			File.WriteAllText(FilePath, JsonSerializer.Serialize(Prefs));
		}
	}
}
