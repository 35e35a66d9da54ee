// The start program: the host's part. It builds the scenes, runs frames and takes typed commands on standard input.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using Falling;
using UnityEngine;
using UnityEngine.UI;

namespace Start
{
	public static class Program
	{
		public static void Main()
		{
			// As a device does, the system language comes from the machine's (LANG=ko_KR.UTF-8 gives Korean).
			if (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "ko")
				EngineHost.Language = SystemLanguage.Korean;
			// Boot builds both scenes and steps until the game scene exists, so this first show
			// already describes it.
			Scenes.Boot();
			Console.WriteLine(Execute("show"));
			string line;
			// Reading stops at end of input, at a bare quit line, or once EngineHost.QuitRequested
			// turns true.
			while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null)
			{
				if (line.Trim() == "quit")
					break;
				if (line.Trim().Length > 0)
				{
					// Echoing the trimmed command first pairs each answer in the transcript with
					// what produced it.
					Console.WriteLine("> " + line.Trim());
					Console.WriteLine(Execute(line));
				}
			}
		}

		/// <summary>Runs one typed command and tells what came of it.</summary>
		public static string Execute(string line)
		{
			// RemoveEmptyEntries keeps runs of spaces from making empty words. An empty line makes
			// words[0] throw inside the try, which comes back as an error rather than a crash.
			string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
			try
			{
				switch (words[0])
				{
					case "frames":
						// A missing or non-numeric count throws, and the catch below reports it.
						EngineHost.Frames(int.Parse(words[1]));
						return "ran " + words[1] + " frames";
					case "tilt":
						EngineHost.Acceleration = new Vector3(Number(words[1]), Number(words[2]), Number(words[3]));
						return "tilt " + EngineHost.Acceleration;
					case "key":
						// The key name is matched without regard to case. One Step lets a single
						// frame see the press.
						EngineHost.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true));
						EngineHost.Step();
						return words[1] + " pressed";
					case "drag":
						Drag(Number(words[1]));
						return "dragged " + words[1];
					case "press":
						return Press(words[1], words.Skip(2).ToArray());
					case "dialog":
						// Any word other than yes, including a misspelt one, presses the negative
						// button.
						if (words[1] == "yes")
							AndroidDialogAndToastBinding.PressPositive();
						else
							AndroidDialogAndToastBinding.PressNegative();
						EngineHost.Step();
						return "dialog " + words[1];
					case "show":
						return Show();
				}
				return "unknown command";
			}
			catch (Exception e)
			{
				// Press reaches game code through MethodInfo.Invoke, which wraps what the method
				// throws, so the inner message is the one worth showing.
				return "error: " + (e.InnerException ?? e).Message;
			}
		}

		/// <summary>
		/// The invariant culture makes "0.5" parse the same on a machine whose culture, as read in
		/// Main, uses a decimal comma.
		/// </summary>
		static float Number(string s)
		{
			return float.Parse(s, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Holds at the centre for one frame, moves in five equal one-frame steps, then releases
		/// without moving. For dx 100 Touch sees DRAG_LEFT with dragDistanceX 20 on each step, then
		/// DRAG_RELEASE_LEFT on release. With dx 0 nothing moves, so the release reads as
		/// CLICK_LEFT.
		/// </summary>
		static void Drag(float dx)
		{
			Vector3 centre = new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
			EngineHost.SetMouse(centre, true);
			EngineHost.Step();
			for (int i = 1; i <= 5; i++)
			{
				EngineHost.SetMouse(centre + new Vector3(dx * i / 5f, 0f, 0f), true);
				EngineHost.Step();
			}
			EngineHost.SetMouse(centre + new Vector3(dx, 0f, 0f), false);
			EngineHost.Step();
		}

		/// <summary>A button press: the public method of the scene's component of that type (a singleton's instance).</summary>
		static string Press(string target, string[] args)
		{
			// The target is Type.Method. Without a dot parts[1] throws, and an unknown type name
			// makes First throw. Both come back as errors.
			string[] parts = target.Split('.');
			Type type = typeof(GameMain).Assembly.GetTypes().First(t => t.Name == parts[0]);
			object obj = Target(type);
			// Overloads are told apart only by argument count, so with two of the same count the
			// first one found is called.
			MethodInfo method = type.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static)
				.First(m => m.Name == parts[1] && m.GetParameters().Length == args.Length);
			// Enum arguments are parsed with case counting, unlike the key command: a CharKey
			// parameter takes SleepyPanda but not sleepypanda. Other arguments go through
			// Convert.ChangeType with the invariant culture.
			object[] values = method.GetParameters().Select((p, i) => p.ParameterType.IsEnum
				? Enum.Parse(p.ParameterType, args[i])
				: Convert.ChangeType(args[i], p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
			// For a static method the object is ignored. A non-null return value is appended to
			// the answer.
			object back = method.Invoke(obj, values);
			return "pressed " + target + (back != null ? " -> " + back : "");
		}

		/// <summary>
		/// A singleton type is reached through its Instance property, which finds or creates the
		/// instance. Any other type must have been kept by the scene builder under that exact type,
		/// or the lookup throws.
		/// </summary>
		static object Target(Type type)
		{
			for (Type t = type; t != null; t = t.BaseType)
			{
				if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Polo.Singleton<>))
					return t.GetProperty("Instance").GetValue(null);
			}
			return Scenes.Built[type];
		}

		/// <summary>What the screen holds.</summary>
		public static string Show()
		{
			StringBuilder sb = new StringBuilder();
			// Before the game scene has loaded there is no GameMain, and only that is reported.
			GameMain gm = UnityEngine.Object.FindObjectOfType<GameMain>();
			if (gm == null)
				return "no game scene";
			Component[] panels = { gm.uiResult, gm.uiInGame, gm.uiChar, gm.uiRandomBox, gm.uiQuit, gm.uiPromo };
			// Only panels active in the hierarchy are listed. A panel whose hide animation has
			// ended is inactive and drops out.
			foreach (Component panel in panels.Where(p => p.gameObject.activeInHierarchy))
			{
				sb.Append("panel " + panel.name + ":");
				// Disabled texts are skipped. Every button is listed whether or not it is active.
				foreach (Text t in panel.GetComponentsInChildren<Text>().Where(t => t.enabled))
					sb.Append(" " + t.name + " \"" + t.text + "\"");
				foreach (Button b in panel.GetComponentsInChildren<Button>())
					sb.Append(" [" + b.name + "]");
				foreach (Slider s in panel.GetComponentsInChildren<Slider>())
					sb.Append(" " + s.name + "=" + s.value.ToString("0.##", CultureInfo.InvariantCulture));
				foreach (Image i in panel.GetComponentsInChildren<Image>().Where(i => i.enabled && i.sprite != null))
					sb.Append(" " + i.name + "=" + i.sprite.name);
				sb.Append("\n");
			}
			sb.Append("spinner: " + (gm.uiLoading.IsLoading() ? "up" : "off") + "\n");
			sb.Append("background: " + Polo.Singleton<Polo.Camera>.Instance.Main.backgroundColor + "\n");
			// Only playing, looping sources with a clip count as music. These are what
			// Sound.PlayLoop creates.
			string music = string.Join(", ", UnityEngine.Object.FindObjectsOfType<AudioSource>()
				.Where(a => a.isPlaying && a.loop && a.clip != null).Select(a => a.clip.name + (a.mute ? " (muted)" : "")));
			sb.Append("music: " + (music.Length > 0 ? music : "none") + "\n");
			sb.Append("player: " + gm.CurPlayer.name + " at " + gm.CurPlayer.transform.position + ", " + gm.txtScore.text);
			return sb.ToString();
		}
	}
}
