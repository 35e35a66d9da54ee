// Stand-in for the Unity engine's API (UnityEngine.EventSystems): the UI event system's selection. Not the engine.
namespace UnityEngine.EventSystems
{
	public class EventSystem : MonoBehaviour
	{
		static EventSystem active;

		public static EventSystem current
		{
			get
			{
				if (!active)
				{
					active = FindObjectOfType<EventSystem>();
				}
				return active;
			}
		}

		public GameObject currentSelectedGameObject { get; }

		void Awake()
		{
			active = this;
		}
	}
}
