// Stand-in for the Unity engine's API (UnityEngine): input, screen and device, set by the host. Not the engine.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public enum KeyCode
	{
		/// <summary>
		/// KeyCode.Escape has the value 0 here, while Unity gives it 27, so any code that stores or
		/// compares the number sees a different value.
		/// </summary>
		Escape,
	}

	public enum SystemLanguage
	{
		English,
		Korean,
	}

	public static class Input
	{
		public static Vector3 acceleration
		{
			get { return EngineHost.Services.acceleration; }
		}

		public static Vector3 mousePosition
		{
			get { return EngineHost.Services.mouse; }
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return EngineHost.Services.down.Contains(key);
		}

		public static bool GetMouseButton(int button)
		{
			// Only button 0 is ever reported, read from the host's held flag. Unity also reports
			// buttons 1 and 2.
			return button == 0 && EngineHost.Services.isHeld;
		}

		public static bool GetMouseButtonDown(int button)
		{
			return GetMouseButton(button) && !EngineHost.Services.wasHeld;
		}

		public static bool GetMouseButtonUp(int button)
		{
			return button == 0 && !EngineHost.Services.isHeld && EngineHost.Services.wasHeld;
		}

		internal static void BeginFrame()
		{
			EngineHost.Services.down.UnionWith(EngineHost.Services.next);
			EngineHost.Services.next.Clear();
			EngineHost.Services.wasHeld = EngineHost.Services.isHeld;
			EngineHost.Services.isHeld = EngineHost.Services.held;
		}

		internal static void EndFrame()
		{
			EngineHost.Services.down.Clear();
		}
	}

	public static class Screen
	{
		public static int width
		{
			get { return EngineHost.ScreenWidth; }
		}

		public static int height
		{
			get { return EngineHost.ScreenHeight; }
		}

		public static int sleepTimeout { get; set; }
	}

	public static class SystemInfo
	{
		public static string deviceName
		{
			get { return EngineHost.DeviceName; }
		}
	}

	public static partial class EngineHost
	{
		public static string DataPath { get; set; } = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "FallingData");
		public static Vector3 Acceleration { get { return Services.acceleration; } set { Services.acceleration = value; } }
		public static int ScreenWidth { get { return Services.width; } }
		public static int ScreenHeight { get { return Services.height; } }
		public static SystemLanguage Language { get { return Services.language; } set { Services.language = value; } }
		public static string DeviceName { get { return Services.device; } set { Services.device = value; } }
		public static bool IsDebugBuild { get { return Services.debug; } set { Services.debug = value; } }
		public static List<string> OpenedUrls { get { return Services.urls; } }

		public static void PressKey(KeyCode k)
		{
			Services.next.Add(k);
		}

		public static void SetMouse(Vector3 screenPos, bool held)
		{
			Services.mouse = screenPos;
			Services.held = held;
		}

		// Input and settings of the host; Reset puts them back to their defaults (DataPath stays).
		internal static class Services
		{
			internal static Vector3 acceleration, mouse;
			internal static bool held, isHeld, wasHeld, debug;
			internal static int width, height;
			internal static SystemLanguage language;
			internal static string device;
			internal static readonly List<string> urls = new List<string>();
			internal static readonly HashSet<KeyCode> next = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();

			static Services()
			{
				Defaults();
				Resetting += Defaults;
			}

			static void Defaults()
			{
				acceleration = mouse = Vector3.zero;
				held = isHeld = wasHeld = false;
				debug = true;
				// The screen size starts at 1080 by 1920 instead of the device's real display
				// size, which Unity reports.
				width = 1080;
				height = 1920;
				language = SystemLanguage.English;
				device = Environment.MachineName;
				urls.Clear();
				next.Clear();
				down.Clear();
			}
		}
	}
}
