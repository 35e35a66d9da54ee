// Stand-in for Unity Analytics: events are printed and kept, nothing is sent.
using System;
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
	public static class Analytics
	{
		public static readonly List<(string name, IDictionary<string, object> data)> Events = new List<(string, IDictionary<string, object>)>();

		static Analytics()
		{
			EngineHost.Resetting += () => Events.Clear();
		}

		public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
		{
			Events.Add((customEventName, eventData));
			Console.WriteLine("Analytics: " + customEventName + " " + string.Join(", ", eventData));
		}
	}
}
