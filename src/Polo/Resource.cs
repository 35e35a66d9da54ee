using UnityEngine;

namespace Polo
{
	/// <summary>
	/// Loads assets from Resources, as they are or as new instances (null when none exists).
	/// </summary>
	public class Resource : Singleton<Resource>
	{
		public Object Load(string path)
		{
			return Resources.Load(path);
		}

		public T Load<T>(string path) where T : Object
		{
			return Resources.Load<T>(path);
		}

		public Object LoadInstance(string path)
		{
			return LoadInstance<Object>(path);
		}

		public T LoadInstance<T>(string path) where T : Object
		{
			T obj = Load<T>(path);
			return obj != null ? Instantiate(obj) : null;
		}
	}
}
