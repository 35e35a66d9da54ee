// Stand-in for the Game Data Editor runtime: plain JSON data, saved values in PlayerPrefs.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json;
using UnityEngine;

namespace GameDataEditor
{
	public static class GDEDataManager
	{
		public static Dictionary<string, object> DataDictionary { get; private set; }

		/// <summary>
		/// The encrypted flag is ignored in this stub; the file is always read as plain JSON.
		/// </summary>
		public static void Init(string fileName, bool encrypted)
		{
			using (JsonDocument doc = JsonDocument.Parse(Resources.Load<TextAsset>(fileName).text))
			{
				DataDictionary = (Dictionary<string, object>)Read(doc.RootElement);
			}
		}

		static object Read(JsonElement e)
		{
			switch (e.ValueKind)
			{
			case JsonValueKind.Object:
				Dictionary<string, object> dict = new Dictionary<string, object>();
				foreach (JsonProperty p in e.EnumerateObject())
					dict[p.Name] = Read(p.Value);
				return dict;
			case JsonValueKind.Array:
				List<object> list = new List<object>();
				foreach (JsonElement item in e.EnumerateArray())
					list.Add(Read(item));
				return list;
			case JsonValueKind.True:
			case JsonValueKind.False:
				return e.GetBoolean();
			case JsonValueKind.Number:
				int i;
				long l;
				if (e.TryGetInt32(out i))
					return i;
				if (e.TryGetInt64(out l))
					return l;
				return e.GetSingle();
			case JsonValueKind.String:
				return e.GetString();
			}
			return null;
		}

		public static bool Get(string key, out Dictionary<string, object> data)
		{
			object o;
			DataDictionary.TryGetValue(key, out o);
			data = o as Dictionary<string, object>;
			return data != null;
		}

		public static void SetBool(string key, bool value)
		{
			PlayerPrefs.SetInt(key, value ? 1 : 0);
		}

		public static void SetInt(string key, int value)
		{
			PlayerPrefs.SetInt(key, value);
		}

		public static void SetString(string key, string value)
		{
			PlayerPrefs.SetString(key, value);
		}

		public static bool GetBool(string key, bool fallback)
		{
			return PlayerPrefs.HasKey(key) ? PlayerPrefs.GetInt(key) != 0 : fallback;
		}

		public static int GetInt(string key, int fallback)
		{
			return PlayerPrefs.HasKey(key) ? PlayerPrefs.GetInt(key) : fallback;
		}

		public static string GetString(string key, string fallback)
		{
			return PlayerPrefs.HasKey(key) ? PlayerPrefs.GetString(key) : fallback;
		}

		public static void ResetToDefault(string recordKey, string fieldName)
		{
			PlayerPrefs.DeleteKey(recordKey + "_" + fieldName);
		}
	}

	public static class GDEDictionaryExtensions
	{
		public static bool TryGetCustom<T>(this Dictionary<string, object> dict, string key, out T data) where T : IGDEData, new()
		{
			object o;
			Dictionary<string, object> record = dict.TryGetValue(key, out o) ? o as Dictionary<string, object> : null;
			data = record == null ? default(T) : new T();
			if (record != null)
				data.LoadFromDict(key, record);
			return record != null;
		}

		public static bool TryGetBool(this Dictionary<string, object> dict, string key, out bool value)
		{
			return TryGet(dict, key, out value);
		}

		public static bool TryGetInt(this Dictionary<string, object> dict, string key, out int value)
		{
			return TryGet(dict, key, out value);
		}

		public static bool TryGetFloat(this Dictionary<string, object> dict, string key, out float value)
		{
			return TryGet(dict, key, out value);
		}

		public static bool TryGetString(this Dictionary<string, object> dict, string key, out string value)
		{
			return TryGet(dict, key, out value);
		}

		static bool TryGet<T>(Dictionary<string, object> dict, string key, out T value)
		{
			object o;
			bool found = dict.TryGetValue(key, out o);
			value = found ? (T)Convert.ChangeType(o, typeof(T), CultureInfo.InvariantCulture) : default(T);
			return found;
		}
	}
}
