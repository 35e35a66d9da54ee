using UnityEngine;

namespace Polo
{
	public static class Util
	{
		/// <summary>
		/// Channels in 0-255.
		/// </summary>
		public static Color ToColor(int r, int g, int b, int a)
		{
			return new Color(r / 255f, g / 255f, b / 255f, a / 255f);
		}

		/// <summary>
		/// Searches every descendant, depth first; null when none has the name.
		/// </summary>
		public static Transform FindChild(Transform parent, string name)
		{
			for(int i = 0; i < parent.childCount; i++)
			{
				Transform child = parent.GetChild(i);
				if(child.name == name)
					return child;

				Transform found = FindChild(child, name);
				if(found != null)
					return found;
			}
			return null;
		}

		/// <summary>
		/// Moves from toward to by at most step.
		/// </summary>
		public static Vector3 Increase(Vector3 from, Vector3 to, float step)
		{
			Vector3 diff = to - from;
			float dist = diff.magnitude;
			if(dist <= step)
				return to;
			return from + diff * (step / dist);
		}

		public static void SetLayerChild(Transform parent, int layer)
		{
			parent.gameObject.layer = layer;
			for(int i = 0; i < parent.childCount; i++)
			{
				SetLayerChild(parent.GetChild(i), layer);
			}
		}

		/// <summary>
		/// Picks an index with chance proportional to its weight.
		/// </summary>
		public static int RandomSwitch(float[] weights)
		{
			float sum = 0f;
			for(int i = 0; i < weights.Length; i++)
			{
				sum += weights[i];
			}

			float r = Random.Range(0f, sum);
			for(int i = 0; i < weights.Length - 1; i++)
			{
				r -= weights[i];
				if(r < 0f)
					return i;
			}
			return weights.Length - 1;
		}

		/// <summary>
		/// Ignores case, so lower-case product ids map to their keys.
		/// </summary>
		public static T ToEnum<T>(this string value)
		{
			return (T)System.Enum.Parse(typeof(T), value, true);
		}
	}
}
