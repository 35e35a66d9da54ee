// Stand-in for the Unity engine's API (UnityEngine): cameras, renderers, materials, textures and layers. No drawing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum CameraClearFlags
	{
		Skybox = 1,
		Color = 2
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
		public float depth;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;
		public int cullingMask = -1;

		public float aspect { get { return (float)Screen.width / Screen.height; } }

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 v = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float t = (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			return new Vector3(0.5f + 0.5f * v.x / v.z / (t * aspect), 0.5f + 0.5f * v.y / v.z / t, v.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = WorldToViewportPoint(position);
			return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
		}
	}

	public static class RenderSettings
	{
		public static bool fog;
		public static Color fogColor;

		static RenderSettings()
		{
			EngineHost.Resetting += () =>
			{
				fog = false;
				fogColor = default(Color);
			};
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material[] own;

		public Material material { get { return materials[0]; } }

		/// <summary>
		/// With no materials yet, this makes one new Standard material. Unity instead copies the
		/// renderer's assigned shared materials.
		/// </summary>
		public Material[] materials { get { return own ?? (own = new Material[] { new Material(Shader.Find("Standard")) }); } }

		internal override void OnCloned()
		{
			if (own != null)
				own = Array.ConvertAll(own, m => new Material(m));
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SkinnedMeshRenderer : Renderer
	{
	}

	public class Material : Object
	{
		public Shader shader;
		public Color color = Color.white;
		public Texture mainTexture;
		Dictionary<string, Color> colors = new Dictionary<string, Color>();

		public Material(Shader shader)
		{
			this.shader = shader;
		}

		public Material(Material source)
		{
			name = source.name;
			shader = source.shader;
			color = source.color;
			mainTexture = source.mainTexture;
			colors = new Dictionary<string, Color>(source.colors);
		}

		public void SetColor(string name, Color value)
		{
			if (name == "_Color")
				color = value;
			else
				colors[name] = value;
		}

		public Color GetColor(string name)
		{
			Color c;
			return name == "_Color" ? color : colors.TryGetValue(name, out c) ? c : Color.white;
		}
	}

	public class Shader : Object
	{
		public static Shader Find(string name)
		{
			// Any name gives a new shader. Unity returns null for a shader name it cannot find.
			return new Shader { name = name };
		}
	}

	public class Texture : Object
	{
		public int width = 128;
		public int height = 128;
	}

	public class Texture2D : Texture
	{
	}

	public class Sprite : Object
	{
	}

	public static class GUI
	{
		public static void DrawTexture(Rect position, Texture image)
		{
		}
	}

	public static class LayerMask
	{
		static Dictionary<string, int> layers = new Dictionary<string, int> { { "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 } };

		public static int NameToLayer(string layerName)
		{
			int l;
			if (!layers.TryGetValue(layerName, out l))
				layers[layerName] = l = layers.Count + 3;
			return l;
		}

		public static int GetMask(params string[] layerNames)
		{
			int m = 0;
			foreach (string n in layerNames)
				m |= 1 << NameToLayer(n);
			return m;
		}
	}
}
