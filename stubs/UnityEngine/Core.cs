// Stand-in for the Unity engine's API (UnityEngine): objects, game objects, components, behaviours, time. Not the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string n;
		internal bool destroyed;
		static Dictionary<Type, List<FieldInfo>> refFields = new Dictionary<Type, List<FieldInfo>>();

		public virtual string name { get { return n; } set { n = value; } }

		public static implicit operator bool(Object o)
		{
			return (object)o != null && !o.destroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			bool x = !a, y = !b;
			return x || y ? x && y : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static void Destroy(Object obj)
		{
			if (obj)
				EngineHost.doomed.Add(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			(target as GameObject ?? ((Component)target).gameObject).kept = true;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			T[] all = FindObjectsOfType<T>();
			return all.Length > 0 ? all[0] : null;
		}

		/// <summary>
		/// Only components are gathered, so asking for GameObject finds nothing here, unlike Unity,
		/// where FindObjectsOfType&lt;GameObject&gt; returns the active game objects.
		/// </summary>
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			List<T> list = new List<T>();
			foreach (GameObject g in EngineHost.scene)
				if (g.activeInHierarchy)
					foreach (Component c in g.comps)
						if (c is T t)
							list.Add(t);
			return list.ToArray();
		}

		/// <summary>
		/// Only a GameObject can be cloned here; Unity also accepts a component, clones its game
		/// object and returns the copy's component.
		/// </summary>
		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)(Object)Clone(original as GameObject, null);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Clone(original as GameObject, t => { t.position = position; t.rotation = rotation; });
		}

		static GameObject Clone(GameObject s, Action<Transform> pose)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject g = CloneTree(s, null, map);
			g.name = s.name + "(Clone)";
			foreach (Object k in map.Values)
				if (k is Component c)
					foreach (FieldInfo f in RefFields(c.GetType()))
						f.SetValue(c, Remap(f.GetValue(c), map));
			foreach (Object k in map.Values)
				(k as Component)?.OnCloned();
			pose?.Invoke(g.transform);
			g.Activated();
			return g;
		}

		static GameObject CloneTree(GameObject s, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject g = (GameObject)s.MemberwiseClone();
			map[s] = g;
			g.comps = new List<Component>();
			g.asset = g.kept = false;
			EngineHost.scene.Add(g);
			foreach (Component c in s.comps)
			{
				Component k = (Component)c.MemberwiseClone();
				map[c] = k;
				k.gameObject = g;
				if (k is MonoBehaviour m)
					m.awoken = m.started = false;
				g.comps.Add(k);
			}
			g.transform = (Transform)map[s.transform];
			g.transform.parent_ = parent;
			g.transform.children = new List<Transform>();
			parent?.children.Add(g.transform);
			foreach (Transform t in s.transform.children)
				CloneTree(t.gameObject, g.transform, map);
			return g;
		}

		static List<FieldInfo> RefFields(Type type)
		{
			if (!refFields.TryGetValue(type, out List<FieldInfo> list))
			{
				refFields[type] = list = new List<FieldInfo>();
				for (Type t = type; t != typeof(Object); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						Type e = f.FieldType;
						if (e.IsArray)
							e = e.GetElementType();
						else if (e.IsGenericType && e.GetGenericTypeDefinition() == typeof(List<>))
							e = e.GetGenericArguments()[0];
						if (typeof(Object).IsAssignableFrom(e))
							list.Add(f);
					}
			}
			return list;
		}

		static object Remap(object v, Dictionary<Object, Object> map)
		{
			if (v is Object o)
				return map.TryGetValue(o, out Object n) ? n : o;
			if (v is IList l)
			{
				l = v is Array a ? (IList)a.Clone() : (IList)Activator.CreateInstance(v.GetType(), v);
				for (int i = 0; i < l.Count; i++)
					l[i] = Remap(l[i], map);
				return l;
			}
			return v;
		}
	}

	public sealed class GameObject : Object
	{
		internal List<Component> comps = new List<Component>();
		internal bool asset, kept;
		bool on = true;
		/// <summary>
		/// Any string is accepted; Unity throws when a tag is set that is not defined in the
		/// project.
		/// </summary>
		public string tag = "Untagged";
		public int layer;

		public Transform transform { get; internal set; }
		public bool activeSelf { get { return on; } }
		public bool activeInHierarchy { get { return on && (transform.parent_ == null || transform.parent_.gameObject.activeInHierarchy); } }

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			asset = EngineHost.assetMode;
			if (!asset)
				EngineHost.scene.Add(this);
			Type tt = Array.Find(components, t => typeof(Transform).IsAssignableFrom(t)) ?? typeof(Transform);
			transform = (Transform)AddComponent(tt);
			foreach (Type t in components)
				if (t != tt)
					AddComponent(t);
		}

		public void SetActive(bool value)
		{
			bool was = activeInHierarchy;
			on = value;
			Changed(was);
		}

		internal void Changed(bool was)
		{
			if (!was)
				Activated();
			else if (!activeInHierarchy)
				EngineHost.Sweep();
		}

		/// <summary>
		/// Only Awake is sent here; Unity follows Awake with OnEnable when the behaviour is
		/// enabled.
		/// </summary>
		internal void Activated()
		{
			if (asset || EngineHost.loading || !activeInHierarchy)
				return;
			foreach (Component c in comps.ToArray())
				if (c is MonoBehaviour m && !m.awoken && m)
				{
					m.awoken = true;
					EngineHost.Call(m, "Awake", null);
				}
			foreach (Transform t in transform.children.ToArray())
				t.gameObject.Activated();
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (!comps.Exists(r.type.IsInstanceOfType))
					AddComponent(r.type);
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			comps.Add(c);
			c.OnAdded();
			if (c is MonoBehaviour)
				Activated();
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in comps)
				if (c is T t)
					return t;
			return default(T);
		}

		public T GetComponentInChildren<T>()
		{
			T[] all = GetComponentsInChildren<T>();
			return all.Length > 0 ? all[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>()
		{
			List<T> list = new List<T>();
			if (activeInHierarchy)
				Collect(list);
			return list.ToArray();
		}

		void Collect<T>(List<T> list)
		{
			foreach (Component c in comps)
				if (c is T t)
					list.Add(t);
			foreach (Transform t in transform.children)
				if (t.gameObject.on)
					t.gameObject.Collect(list);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			foreach (Component c in comps.ToArray())
				if (c is MonoBehaviour m)
					EngineHost.Call(m, methodName, value);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		internal virtual void OnAdded()
		{
		}

		internal virtual void OnCloned()
		{
		}

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}

		public T GetComponentInChildren<T>()
		{
			return gameObject.GetComponentInChildren<T>();
		}

		public T[] GetComponentsInChildren<T>()
		{
			return gameObject.GetComponentsInChildren<T>();
		}
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// A plain flag; EngineHost's Each skips disabled behaviours, but toggling it calls
		/// nothing, where Unity calls OnEnable or OnDisable.
		/// </summary>
		public bool enabled { get; set; } = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (!gameObject.activeInHierarchy)
			{
				Console.Error.WriteLine("StartCoroutine: " + name + " is inactive");
				return null;
			}
			Coroutine c = new Coroutine(routine, this);
			EngineHost.routines.Add(c);
			c.Run();
			return c;
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine c in EngineHost.routines)
				if (c.owner == this)
					c.done = true;
		}

		public void Invoke(string methodName, float time)
		{
			EngineHost.invokes.Add((this, methodName, Time.time + time));
		}
	}

	public enum SendMessageOptions
	{
		DontRequireReceiver = 1
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		internal Type type;

		public RequireComponent(Type requiredComponent)
		{
			type = requiredComponent;
		}
	}

	public static class Time
	{
		/// <summary>
		/// Fixed at one sixtieth of a second, as time follows frameCount; in Unity both measure the
		/// real time between frames.
		/// </summary>
		public static float deltaTime { get { return 1f / 60f; } }
		public static float time { get { return frameCount / 60f; } }
		public static int frameCount { get; internal set; }
	}
}

namespace UnityEngine.SceneManagement
{
	/// <summary>
	/// Empty here, unlike Unity's scene manager, which loads scenes; here EngineHost.LoadScene does
	/// that.
	/// </summary>
	public static class SceneManager
	{
	}
}
