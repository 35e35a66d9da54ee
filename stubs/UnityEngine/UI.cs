// Stand-in for the Unity engine's API (UnityEngine.UI): UI components holding their values. Not the engine; no drawing.
namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour
	{
		public Color color = Color.white;

		public RectTransform rectTransform
		{
			get { return transform as RectTransform; }
		}
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Image : Graphic
	{
		public Sprite sprite;
		public float fillAmount = 1f;
	}

	public class Button : MonoBehaviour
	{
	}

	public class Slider : MonoBehaviour
	{
		float max = 1f, current;

		public float maxValue
		{
			get { return max; }
			set { max = value; this.value = current; }
		}

		public float value
		{
			get { return current; }
			set { current = Mathf.Clamp(value, 0f, max); }
		}
	}
}
