// Stand-in for the Unity engine's API (UnityEngine): Resources.Load of text files, host prefabs and blank assets. Not the engine.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		public string text { get; private set; }

		internal TextAsset(string name, string file)
		{
			this.name = name;
			text = File.ReadAllText(file);
		}
	}

	public static class Resources
	{
		static readonly Dictionary<(string, Type), Object> assets = new Dictionary<(string, Type), Object>();

		static Resources()
		{
			EngineHost.Resetting += assets.Clear;
		}

		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		public static T Load<T>(string path) where T : Object
		{
			return (T)Load(path, typeof(T));
		}

		static Object Load(string path, Type type)
		{
			if (type.IsAssignableFrom(typeof(GameObject)))
			{
				GameObject prefab = EngineHost.FindPrefab(path);
				if (prefab != null || type == typeof(GameObject))
				{
					return prefab;
				}
			}
			if (type.IsAssignableFrom(typeof(TextAsset)))
			{
				type = typeof(TextAsset);
			}
			Object asset;
			if (!assets.TryGetValue((path, type), out asset))
			{
				if (type == typeof(TextAsset))
				{
					string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
					string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
					asset = file == null ? null : new TextAsset(path, file);
				}
				else
				{
					// Any other type gives a new blank object named after the path. Unity returns
					// null when no such asset exists.
					asset = (Object)Activator.CreateInstance(type, true);
					asset.name = path;
				}
				assets[(path, type)] = asset;
			}
			return asset;
		}
	}
}
