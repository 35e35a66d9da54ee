// Stand-in for the Unity engine's API (UnityEngine.UI): UI components holding their values. Not the engine; no drawing.
using System;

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
		public ButtonClickedEvent onClick = new ButtonClickedEvent();

		public class ButtonClickedEvent
		{
			event Action listeners;

			public void AddListener(Action call)
			{
				listeners += call;
			}

			public void Invoke()
			{
				listeners?.Invoke();
			}
		}
	}

	public class Slider : MonoBehaviour
	{
		float min, max = 1f, current;

		public float minValue
		{
			get { return min; }
			set { min = value; this.value = current; }
		}

		public float maxValue
		{
			get { return max; }
			set { max = value; this.value = current; }
		}

		public float value
		{
			get { return current; }
			set { current = Mathf.Clamp(value, min, max); }
		}
	}
}
