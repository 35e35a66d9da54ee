// The host's part: the scenes "Intro" and "GameMain" and the placeholder prefabs the game loads (blank art).
using System;
using System.Collections.Generic;
using Exploder;
using Falling;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Start
{
	/// <summary>
	/// Builds the placeholder content: prefabs under Resources-style paths and two named scenes,
	/// keeping the components a press command can reach.
	/// </summary>
	public static class Scenes
	{
		/// <summary>The components the scene builder made, by type: what a button press reaches.</summary>
		public static readonly Dictionary<Type, Component> Built = new Dictionary<Type, Component>();

		/// <summary>
		/// One character prefab is made per CharKey, DummyChar included and CHAR_KEY_MAX excluded,
		/// each under the enum name, such as Char/SleepyPanda.
		/// </summary>
		public static void Register()
		{
			for (CharKey key = 0; key < CharKey.CHAR_KEY_MAX; key++)
			{
				// A for loop shares one variable across iterations, so without this copy every
				// builder would see the final value, CHAR_KEY_MAX.
				CharKey k = key;
				EngineHost.BuildPrefab("Char/" + k, root => BuildChar(root, k));
			}
			EngineHost.BuildPrefab("Char/balloons", root => { });
			EngineHost.BuildPrefab("Effect/ToonCrash", root => { });
			for (int i = 1; i <= 10; i++)
			{
				// The format pads to three digits: i 7 gives Env/obj_007. Each block has a box
				// collider on the root and a child named block_t with a renderer and a mesh
				// collider.
				EngineHost.BuildPrefab(string.Format("Env/obj_{0:000}", i), root =>
				{
					root.AddComponent<BoxCollider>();
					GameObject top = Child("block_t", root.transform);
					top.AddComponent<MeshRenderer>();
					top.AddComponent<MeshCollider>();
				});
			}
			EngineHost.BuildPrefab("Env/deco", root =>
			{
				root.AddComponent<BoxCollider>();
				Child("deco", root.transform).AddComponent<MeshRenderer>();
			});
			EngineHost.BuildPrefab("Env/stage", root =>
			{
				root.AddComponent<BoxCollider>();
				// A wide, flat trigger tagged PhaseChange, 80 by 1 by 80, sits under each stage
				// piece.
				GameObject dummy = Child("PhaseChangeDummy", root.transform);
				dummy.tag = Tags.PhaseChange.ToString();
				BoxCollider bc = dummy.AddComponent<BoxCollider>();
				bc.isTrigger = true;
				bc.size = new Vector3(80f, 1f, 80f);
			});
			EngineHost.BuildPrefab("Env/item", root =>
			{
				// Items are triggers tagged Item, so touching one does not push the character.
				root.tag = Tags.Item.ToString();
				root.AddComponent<BoxCollider>().isTrigger = true;
			});
			// Each scene is registered by name with the method that builds it when it is loaded.
			EngineHost.RegisterScene("Intro", BuildIntro);
			EngineHost.RegisterScene("GameMain", BuildGameMain);
		}

		/// <summary>Starts as the device would: the intro, whose clip event calls LoadGame, then the game scene.</summary>
		public static void Boot()
		{
			Register();
			EngineHost.LoadScene("Intro");
			EngineHost.Step();
			// LoadGame is called here directly instead of waiting for the intro clip's event.
			// Stepping then stops as soon as GameMain exists, or after 600 frames at most. Three
			// more frames let the new scene settle.
			UnityEngine.Object.FindObjectOfType<UIIntro>().LoadGame();
			for (int i = 0; i < 600 && UnityEngine.Object.FindObjectOfType<GameMain>() == null; i++)
				EngineHost.Step();
			EngineHost.Frames(3);
		}

		static void BuildChar(GameObject root, CharKey key)
		{
			// The collider is a 0.5-unit trigger. The children are the parts named Body, EffSturn
			// and DummyBallons. myType is set only after Surfing has been added.
			BoxCollider box = root.AddComponent<BoxCollider>();
			box.isTrigger = true;
			box.size = Vector3.one * 0.5f;
			root.AddComponent<Rigidbody>();
			root.AddComponent<Animation>();
			Child("Body", root.transform).AddComponent<SkinnedMeshRenderer>();
			Child("EffSturn", root.transform);
			Child("DummyBallons", root.transform);
			root.AddComponent<Surfing>().myType = key;
		}

		static void BuildIntro()
		{
			// The intro holds only a loading spinner and a UIIntro with its show clip. Keep inside
			// Loading puts this UILoading into Built until the game scene clears it.
			Transform canvas = Ui("Canvas", null).transform;
			UILoading loading = Loading(canvas);
			GameObject go = Ui("UIIntro", canvas);
			go.AddComponent<Animation>();
			UIIntro intro = go.AddComponent<UIIntro>();
			intro.aniShow = Clip("intro_show");
			intro.uiLoading = loading;
		}

		static void BuildGameMain()
		{
			// Each load of the game scene starts a new table, so a press never reaches a component
			// left over from an earlier load.
			Built.Clear();
			GameObject cam = new GameObject("Main Camera");
			cam.tag = "MainCamera";
			Keep(cam.AddComponent<Polo.Camera>());
			Keep(new GameObject("EventSystem").AddComponent<EventSystem>());
			Transform canvas = Ui("Canvas", null).transform;

			GameObject main = new GameObject("GameMain");
			// GameMain's object stays inactive until every reference below is set. Unity defers
			// Awake and OnEnable on an inactive object, so they never run with empty fields.
			main.SetActive(false);
			GameMain gm = Keep(main.AddComponent<GameMain>());
			gm.uiLoading = Loading(canvas);
			gm.txtBestScore = Text("txtBestScore", canvas);

			UIInGame inGame = Panel<UIInGame>("UIInGame", canvas);
			inGame.aniShow = Clip("ingame_show");
			inGame.aniHide = Clip("ingame_hide");
			// The in-game dash slider runs from 0 to 1, while the two character sliders below run
			// to 10.
			inGame.sldDash = Slider("sldDash", inGame.transform, 1f);
			gm.uiInGame = inGame;
			gm.txtScore = Text("txtScore", inGame.transform);
			gm.txtDogDrip = Text("txtDogDrip", inGame.transform);

			UIResult result = Panel<UIResult>("UIResult", canvas);
			result.aniShow = Clip("result_show");
			result.aniHide = Clip("result_hide");
			result.txtScore = Text("txtScore", result.transform);
			// Both GameMain and the result panel write the same best-score text. Moving it under
			// the panel makes it show and hide with the panel, and Show lists it there.
			result.txtBestScore = gm.txtBestScore;
			gm.txtBestScore.transform.parent = result.transform;
			result.btGift = Button("btGift", result.transform);
			gm.uiResult = result;

			UIChar uiChar = Panel<UIChar>("UIChar", canvas);
			uiChar.aniShow = Clip("char_show");
			uiChar.aniHide = Clip("char_hide");
			uiChar.btPlay = Button("btPlay", uiChar.transform);
			uiChar.btLock = Button("btLock", uiChar.transform);
			uiChar.btBuy = Button("btBuy", uiChar.transform);
			uiChar.txtBuyButton = Text("txtBuyButton", uiChar.btBuy.transform);
			uiChar.txtCharName = Text("txtCharName", uiChar.transform);
			uiChar.sliderSpeed = Slider("sliderSpeed", uiChar.transform, 10f);
			uiChar.sliderDash = Slider("sliderDash", uiChar.transform, 10f);
			uiChar.imgBg = Image("imgBg", uiChar.transform);
			gm.uiChar = uiChar;

			UIRandomBox box = Panel<UIRandomBox>("UIRandomBox", canvas);
			box.aniShow = Clip("box_show");
			box.aniHide = Clip("box_hide");
			box.btContinue = Button("btContinue", box.transform);
			box.effSmall = Image("effSmall", box.transform);
			box.eff = Image("eff", box.transform);
			box.boxOn = Image("boxOn", box.transform);
			box.boxOff = Image("boxOff", box.transform);
			// The character dummy is a bare transform under the box panel, with no renderer.
			box.charDummy = new GameObject("charDummy").transform;
			box.charDummy.parent = box.transform;
			GameObject uiCam = new GameObject("UICamera");
			box.uiCamera = uiCam.AddComponent<UnityEngine.Camera>();
			// The UI camera starts disabled.
			box.uiCamera.enabled = false;
			gm.uiRandomBox = box;

			UIQuit quit = Panel<UIQuit>("UIQuit", canvas);
			quit.aniShow = Clip("quit_show");
			quit.aniHide = Clip("quit_hide");
			gm.uiQuit = quit;

			UIPromo promo = Panel<UIPromo>("UIPromo", canvas);
			promo.aniShow = Clip("promo_show");
			promo.aniHide = Clip("promo_hide");
			promo.imgPromo = Image("imgPromo", promo.transform);
			// Resources.Load gives null for a sprite that was not built, and the promo panel then
			// holds no sprite.
			promo.spPromoCheesy = Resources.Load<Sprite>("UI/promo_cheesy");
			promo.spPromoJumpu = Resources.Load<Sprite>("UI/promo_jumpu");
			gm.uiPromo = promo;

			// The debug button sits on the canvas and not in a panel, so Show never lists it.
			gm.debugConsole = Button("btDebugConsole", canvas);
			// Shader.Find gives null when no shader has that name.
			gm.charNormal = Shader.Find("Toon/Normal");
			gm.charFever = Shader.Find("Toon/Fever");
			gm.charSelect = Shader.Find("Toon/Select");
			gm.mapTrans = Shader.Find("Map/Transparent");
			gm.Exploder = Keep(new GameObject("Exploder").AddComponent<ExploderObject>());
			// The dummy character is built in the scene itself rather than loaded from its
			// Char/DummyChar prefab.
			GameObject dummy = new GameObject("DummyChar");
			BuildChar(dummy, CharKey.DummyChar);
			gm.dummyChar = dummy;
			main.SetActive(true);
		}

		/// <summary>
		/// Entries are keyed by runtime type, so a second component of the same type replaces the
		/// first.
		/// </summary>
		static T Keep<T>(T c) where T : Component
		{
			Built[c.GetType()] = c;
			return c;
		}

		static GameObject Child(string name, Transform parent)
		{
			GameObject go = new GameObject(name);
			go.transform.parent = parent;
			return go;
		}

		static GameObject Ui(string name, Transform parent)
		{
			// Passing RectTransform to the constructor makes it the object's transform, as UI
			// elements need.
			GameObject go = new GameObject(name, typeof(RectTransform));
			if (parent != null)
				go.transform.parent = parent;
			return go;
		}

		static AnimationClip Clip(string name)
		{
			// Clips are empty and carry only a name. The panels play them by name and add them to
			// their Animation if it lacks them.
			return new AnimationClip { name = name };
		}

		/// <summary>A panel starts inactive, since its ShowUI activates it.</summary>
		static T Panel<T>(string name, Transform canvas) where T : Component
		{
			GameObject go = Ui(name, canvas);
			go.SetActive(false);
			go.AddComponent<Animation>();
			return Keep(go.AddComponent<T>());
		}

		static UILoading Loading(Transform canvas)
		{
			GameObject go = Ui("UILoading", canvas);
			UILoading loading = Keep(go.AddComponent<UILoading>());
			loading.imgBg = Image("imgBg", go.transform);
			loading.imgIcon = Image("imgIcon", go.transform);
			// Both images start disabled, so the spinner starts off until the game turns it on.
			loading.imgBg.enabled = loading.imgIcon.enabled = false;
			return loading;
		}

		static Text Text(string name, Transform parent)
		{
			return Ui(name, parent).AddComponent<Text>();
		}

		static Image Image(string name, Transform parent)
		{
			return Ui(name, parent).AddComponent<Image>();
		}

		static Button Button(string name, Transform parent)
		{
			return Ui(name, parent).AddComponent<Button>();
		}

		static Slider Slider(string name, Transform parent, float max)
		{
			Slider s = Ui(name, parent).AddComponent<Slider>();
			// Only the maximum is set. The minimum and value keep the Slider defaults.
			s.maxValue = max;
			return s;
		}
	}
}
