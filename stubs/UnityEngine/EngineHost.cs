// Stand-in for the Unity engine's frame loop: the host's side of the engine stand-in, for the start program and the tests only.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static partial class EngineHost
	{
		internal static List<GameObject> scene = new List<GameObject>();
		internal static List<Object> doomed = new List<Object>();
		internal static List<Coroutine> routines = new List<Coroutine>();
		internal static List<(MonoBehaviour m, string name, float time)> invokes = new List<(MonoBehaviour, string, float)>();
		internal static bool assetMode, loading;
		static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static string nextScene;
		static AsyncOperation nextLoad;

		public static event Action Resetting;
		public static bool QuitRequested { get; internal set; }

		public static void Step()
		{
			Time.frameCount++;
			Input.BeginFrame();
			if (nextLoad != null)
			{
				AsyncOperation op = nextLoad;
				nextLoad = null;
				LoadScene(nextScene);
				op.isDone = true;
			}
			while (Each("Start", true))
			{
			}
			// Physics.Simulate runs exactly once per frame here; Unity runs physics on a fixed
			// step, zero or more times per frame.
			Physics.Simulate();
			Each("Update", false);
			foreach (var i in invokes.ToArray())
				if (i.time <= Time.time && invokes.Remove(i))
					Call(i.m, i.name, null);
			foreach (Coroutine c in routines.ToArray())
				if (!c.done && c.Ready())
					c.Run();
			routines.RemoveAll(c => c.done);
			Animation.UpdateAll();
			Each("LateUpdate", false);
			// OnGUI runs once per frame here; Unity calls it once per GUI event, which may be
			// several times a frame.
			Each("OnGUI", false);
			Object[] list = doomed.ToArray();
			doomed.Clear();
			foreach (Object o in list)
				Kill(o);
			Sweep();
			Input.EndFrame();
		}

		public static void Frames(int n)
		{
			for (int i = 0; i < n && !QuitRequested; i++)
				Step();
		}

		static bool Each(string message, bool starting)
		{
			bool any = false;
			foreach (GameObject g in scene.ToArray())
				foreach (Component c in g.comps.ToArray())
					if (c is MonoBehaviour m && m.started != starting && m.enabled && m && g.activeInHierarchy)
					{
						m.started = any = true;
						Call(m, message, null);
					}
			return any;
		}

		internal static void Call(MonoBehaviour target, string message, object arg)
		{
			(Type, string) key = (target.GetType(), message);
			if (!methods.TryGetValue(key, out MethodInfo f))
			{
				for (Type t = key.Item1; f == null && t != null; t = t.BaseType)
					f = Array.Find(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly), x => x.Name == message && x.GetParameters().Length < 2);
				methods[key] = f;
			}
			if (f == null)
				return;
			try
			{
				// The return value is dropped, so a Start or other message written as an
				// IEnumerator never runs its body; Unity starts such a Start as a coroutine.
				f.Invoke(target, BindingFlags.DoNotWrapExceptions, null, f.GetParameters().Length == 0 ? null : new[] { arg }, null);
			}
			catch (Exception e)
			{
				Console.Error.WriteLine(e);
			}
		}

		internal static void Sweep()
		{
			foreach (Coroutine c in routines)
				if (!c.owner || !c.owner.gameObject.activeInHierarchy)
					c.done = true;
			invokes.RemoveAll(i => !i.m);
		}

		static void Kill(Object o)
		{
			if (o.destroyed)
				return;
			o.destroyed = true;
			if (o is Component c)
				c.gameObject.comps.Remove(c);
			if (!(o is GameObject g))
				return;
			scene.Remove(g);
			Transform p = g.transform.parent_;
			if (p is object && !p.destroyed)
				p.children.Remove(g.transform);
			foreach (Component k in g.comps)
				k.destroyed = true;
			foreach (Transform t in g.transform.children)
				Kill(t.gameObject);
		}

		public static void RegisterScene(string name, Action build)
		{
			scenes[name] = build;
		}

		public static void LoadScene(string name)
		{
			foreach (GameObject g in scene.ToArray())
				if (g.transform.parent_ == null && !g.kept)
					Kill(g);
			Sweep();
			loading = true;
			try
			{
				scenes[name]();
			}
			finally
			{
				loading = false;
			}
			foreach (GameObject g in scene.ToArray())
				if (g.transform.parent_ == null)
					g.Activated();
		}

		internal static AsyncOperation LoadSceneAsync(string name)
		{
			nextScene = name;
			return nextLoad = new AsyncOperation();
		}

		public static GameObject BuildPrefab(string path, Action<GameObject> build)
		{
			assetMode = true;
			try
			{
				GameObject root = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
				build(root);
				return prefabs[path] = root;
			}
			finally
			{
				assetMode = false;
			}
		}

		internal static GameObject FindPrefab(string path)
		{
			prefabs.TryGetValue(path, out GameObject g);
			return g;
		}

		internal static void Broadcast(string message)
		{
			foreach (GameObject g in scene.ToArray())
				g.SendMessage(message, null, SendMessageOptions.DontRequireReceiver);
		}

		public static void Reset()
		{
			foreach (GameObject g in scene.ToArray())
				Kill(g);
			foreach (GameObject g in prefabs.Values)
				Kill(g);
			doomed.Clear();
			routines.Clear();
			invokes.Clear();
			prefabs.Clear();
			scenes.Clear();
			nextLoad = null;
			assetMode = loading = false;
			QuitRequested = false;
			Time.frameCount = 0;
			Resetting?.Invoke();
		}
	}
}
