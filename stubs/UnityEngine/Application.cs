// Stand-in for the Unity engine's API (UnityEngine): the application. Not the engine.
using System;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		/// <summary>
		/// Only stored; in Unity it sets the target frame rate.
		/// </summary>
		public static int targetFrameRate { get; set; }

		public static SystemLanguage systemLanguage
		{
			get { return EngineHost.Language; }
		}

		public static string persistentDataPath
		{
			get
			{
				Directory.CreateDirectory(EngineHost.DataPath);
				return EngineHost.DataPath;
			}
		}

		public static void Quit()
		{
			EngineHost.Broadcast("OnApplicationQuit");
			EngineHost.QuitRequested = true;
		}

		public static void OpenURL(string url)
		{
			Console.WriteLine("OpenURL: " + url);
			EngineHost.OpenedUrls.Add(url);
		}

		public static AsyncOperation LoadLevelAsync(string name)
		{
			return EngineHost.LoadSceneAsync(name);
		}
	}
}
