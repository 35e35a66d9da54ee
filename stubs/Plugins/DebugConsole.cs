// Stand-in for the Opencoding debug console: showing it only prints that it is shown.
namespace Opencoding.Console
{
	public static class DebugConsole
	{
		static bool visible;

		static DebugConsole()
		{
			UnityEngine.EngineHost.Resetting += () => visible = false;
		}

		public static bool IsVisible
		{
			get { return visible; }
			set
			{
				visible = value;
				System.Console.WriteLine("DebugConsole: " + (value ? "shown" : "hidden"));
			}
		}
	}
}
