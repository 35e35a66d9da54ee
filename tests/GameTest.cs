/*
 * Shared base for the xUnit test classes. The constructor resets the engine host, points its data
 * path at a temp folder, clears PlayerPrefs, turns every logger level on, hides the debug console
 * and seeds Random. Dispose resets the host again. Parallel runs are disabled for the assembly
 * because the host, PlayerPrefs, Console.Out and the singletons are static state that every test
 * shares.
 */
using System;
using System.IO;
using Falling;
using Polo;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	/// <summary>Each test starts on a reset engine stand-in with no saved data.</summary>
	public abstract class GameTest : IDisposable
	{
		protected static readonly string DataDir = Path.Combine(Path.GetTempPath(), "falling-tests");

		protected GameTest()
		{
			EngineHost.Reset();
			EngineHost.DataPath = DataDir;
			PlayerPrefs.DeleteAll();
			DisableLogging.Logger.enableLogInfo = DisableLogging.Logger.enableLogWarning = DisableLogging.Logger.enableLogError = true;
			Opencoding.Console.DebugConsole.IsVisible = false;
			UnityEngine.Random.InitState(7);
		}

		public void Dispose()
		{
			EngineHost.Reset();
		}

		/// <summary>
		/// Lets 60 frames pass after boot, then reseeds Random, so random draws made during
		/// start-up do not shift what the test itself draws.
		/// </summary>
		protected static void Boot(int seed = 7)
		{
			Start.Scenes.Boot();
			EngineHost.Frames(60);
			UnityEngine.Random.InitState(seed);
		}

		protected static string Run(string command)
		{
			return Start.Program.Execute(command);
		}

		protected static GameMain Main { get { return Singleton<GameMain>.Instance; } }

		protected static Surfing Player { get { return Main.CurSurfing; } }

		protected static GameData Data { get { return Singleton<GameData>.Instance; } }

		/// <summary>Runs frames until the condition holds; false when it never did.</summary>
		protected static bool RunUntil(Func<bool> done, int most = 2000)
		{
			for (int i = 0; i < most; i++)
			{
				if (done())
					return true;
				EngineHost.Step();
			}
			// Checks once more after the last step, so a condition first met on the final frame
			// still counts as met.
			return done();
		}

		/// <summary>A solid block tagged Exploder, as MapEngine's block parts are.</summary>
		protected static GameObject Block(Vector3 position, Vector3 size)
		{
			GameObject go = new GameObject("testBlock");
			go.tag = Tags.Exploder.ToString();
			go.transform.position = position;
			go.AddComponent<BoxCollider>().size = size;
			return go;
		}

		protected static string Captured(Action action)
		{
			// Console.Out is restored in the finally block, so output after the action is not
			// swallowed even when the action throws.
			TextWriter old = Console.Out;
			StringWriter sw = new StringWriter();
			Console.SetOut(sw);
			try { action(); }
			finally { Console.SetOut(old); }
			return sw.ToString();
		}
	}
}
