/*
 * Runs the character selection screen. Showing it plays an intro clip, turns player control and
 * the in-game overlay off, then builds one model per selectable character in a row and hands them
 * to a GameObjectScroller. The scroller reports selection changes back through OnChangeSelected,
 * which refreshes the name, the play, buy or lock button and the stat sliders from the character
 * data. Hiding hides the scroller, destroys the models at once and deactivates the object after
 * the hide clip ends. The button handlers ignore input while any animation plays, and they lead to
 * purchase, restore, starting a game or the result screen.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Polo;
using UnityEngine.UI;
using GameDataEditor;
using DisableLogging;

namespace Falling
{
	public class UIChar : PoloBehaviour
	{
		private const float MAX_SLIDE_SPEED = 950.0f;
		private const float MIN_SLIDE_SPEED = 0.0f;
		private const float CHAR_WIDE = 40.0f;
		private const float CHAR_WIDE_HALF = CHAR_WIDE / 2.0f;

		public AnimationClip aniShow;
		public AnimationClip aniHide;

		public Button btPlay;
		public Button btLock;
		public Button btBuy;
		public Text txtCharName;
		public Text txtBuyButton;
		public Slider sliderSpeed;
		public Slider sliderDash;

		public Image imgBg;

		protected Texture2D	newIcon;

		protected	GameObjectScroller			scr;
		protected	InputState.DRAG_DIRECTION	lastSlideDir = InputState.DRAG_DIRECTION.UP;
		/// <summary>
		/// ShowUI and HideUI set this at once, before their animations finish, so it means the
		/// screen was asked for, not that it is fully visible. UpdateChars and Update depend on it.
		/// </summary>
		protected	bool						isShow = false;

		/// <summary>
		/// GetMyChars rebuilds this, and ReleaseChars leaves it set, so lookups by scroller index
		/// still work while the screen hides.
		/// </summary>
		protected	GDECharData[]				myChars;
		/// <summary>
		/// These three arrays run parallel to myChars by index: the model instances, whether each
		/// model rotates, and whether it shows the new icon.
		/// </summary>
		protected	GameObject[]				myCharObjs;
		protected	bool[]						rotates;
		protected	bool[]						icons;
		protected	UnityEngine.Camera			charCam;
		protected	AudioClip					clipSelect;
		protected	float						slideSpeed;
		protected	float						soundTime;
		protected	float						peakDist = 0.0f;
		protected	float						verifyPurchasedCoolTime = 0.0f;

		public bool IsShow
		{
			get
			{
				return isShow;
			}

			set
			{
				isShow = value;
			}
		}

		// Use this for initialization
		public void Start ()
		{
			newIcon = Singleton<Resource>.Instance.Load<Texture2D>("UI/new");
			// An existing scroller on the object is reused, otherwise one is added; it stays
			// hidden until _ShowUI has filled it.
			scr = gameObject.GetComponent<GameObjectScroller>();
			if(scr == null)
			{
				scr = gameObject.AddComponent<GameObjectScroller>();
			}
			scr.IsShow = false;

			ShowUI();
		}

		public void ShowUI()
		{
			if(isShow) return;

			isShow = true;
			// A hide still waiting for its animation must not switch the screen off again.
			StopAllCoroutines();
			gameObject.SetActive(true);

			// Player control is off only while the show clip runs; _ShowUI turns it back on.
			Singleton<GameMain>.Instance.CurSurfing.IsControl = false;
			Singleton<GameMain>.Instance.uiInGame.gameObject.SetActive(false);

			// Animation.GetClip looks clips up by name, so the clip is added once and later shows
			// reuse it.
			if(animation.GetClip(aniShow.name) == null)
			{
				animation.AddClip(aniShow, aniShow.name);
			}
			imgBg.enabled = true;
			animation.Play(aniShow.name);

			StartCoroutine(_ShowUI());
		}

		IEnumerator _ShowUI()
		{
			while(animation.IsPlaying(aniShow.name))
			{
				yield return 0;
			}

			Singleton<GameMain>.Instance.CurSurfing.IsControl = true;

			// LoadChars needs the object active and, through UpdateChars, isShow true, both of
			// which ShowUI set before starting this coroutine; that fills rotates and icons before
			// Create reads them.
			LoadChars();
			scr.Create(myCharObjs, 2.0f, 65.0f, 0.015f, "SFX/select_ch", "CharacterSelect", Util.ToColor(56, 56, 56, 255), "UI/new", icons, new Vector3(0.0f, -0.5f, 0.0f), rotates, 6.0f, 40.0f, 1);
			// Removed first so the handler is added once however often the screen is shown.
			scr.charChangedCallback -= OnChangeSelected;
			scr.charChangedCallback += OnChangeSelected;
			// The current character's key is turned into its enum value and used as the scroller
			// index.
			scr.CurrentIdx = (int)Util.ToEnum<CharKey>(Singleton<GameData>.Instance.GetCurrentChar().key);
			// Refreshes the name, buttons and sliders for the starting index.
			OnChangeSelected();
			imgBg.enabled = false;
			scr.IsShow = true;
		}

		public void HideUI()
		{
			if(!isShow) return;

			isShow = false;

			if(animation.GetClip(aniHide.name) == null) {
				animation.AddClip(aniHide, aniHide.name);
			}

			// The scroller is hidden and the models destroyed right away, while the hide clip
			// still plays over the background image.
			scr.IsShow = false;
			imgBg.enabled = true;
			animation.Play(aniHide.name);

			ReleaseChars();

			StartCoroutine(_HideUI());
		}

		IEnumerator _HideUI()
		{
			while(animation.IsPlaying(aniHide.name))
			{
				yield return 0;
			}

			gameObject.SetActive(false);
			Singleton<GameMain>.Instance.CurSurfing.IsControl = true;
		}

		public void OnButtonRestore()
		{
			if(animation.isPlaying) return;
			Singleton<IAPManager>.Instance.RestorePurchases();
		}

		public void OnButtonPlay()
		{
			if(animation.isPlaying) return;
			HideUI();
			
			// The HideUI call above leaves myChars untouched, so the selected index still maps to
			// the same data.
			Singleton<GameData>.Instance.SetCurrentChar(myChars[scr.CurrentIdx].key);

			Debug.Log("GameMain.PrevGameMen" + GameMain.PrevGameMenu);

			Singleton<GameMain>.Instance.OnButtonPlayGame();
		}

		public void OnButtonCancel()
		{
			if(animation.isPlaying) return;

			HideUI();

			// Returns to the result screen, using its opening view when the previous menu was
			// Result and its normal view otherwise.
			switch(GameMain.PrevGameMenu) {
			case GameMenu.Result:
				Singleton<GameMain>.Instance.uiResult.ShowOpenning();
				break;
				
			default:
				Singleton<GameMain>.Instance.uiResult.ShowUI();
				break;
			}
		}

		public void OnButtonBuy()
		{
			if(animation.isPlaying) return;

			Singleton<IAPManager>.Instance.RequestBuy(myChars[scr.CurrentIdx].key);
		}

		protected void MakeCharSelectScene()
		{
			clipSelect = Singleton<Resource>.Instance.Load<AudioClip>("SFX/select_ch");

			// The cooldown is pushed 60 seconds ahead only once it has expired: at Time.time 100
			// with a cooldown of 0 it becomes 160, and calls before 160 leave it alone.
			if(verifyPurchasedCoolTime < Time.time) {
				verifyPurchasedCoolTime = Time.time + 60.0f;
			}
		}

		protected void GetMyChars()
		{
			GDECharData[] arrChar = Singleton<GameData>.Instance.GetCharInfo();
			myChars = new GDECharData[arrChar.Length - 1];
			int j = 0;
			// Entries whose route contains NONE are left out, and the rest keep their order.
			for(int i = 0; i < arrChar.Length; i++) {
				if(!arrChar[i].route.Contains("NONE")) {
					myChars[j++] = arrChar[i];
				}
			}
		}

		public void LoadChars()
		{
			// Does nothing while the object is inactive, so it has an effect only after ShowUI has
			// activated the object.
			if(!gameObject.activeSelf) return;

			// Models from an earlier load are destroyed first, so repeated calls leave no copies
			// in the scene.
			for(int i = 0; myCharObjs != null && i < myCharObjs.Length;  i++)
			{
				if(myCharObjs[i] != null) {
					UnityEngine.Object.Destroy(myCharObjs[i]);
					myCharObjs[i] = null;
				}
			}
			myCharObjs = null;
			rotates = null;
			icons = null;

			GetMyChars();

			myCharObjs = new GameObject[myChars.Length];
			rotates = new bool[myChars.Length];
			icons = new bool[myChars.Length];

			for(int i = 0; i < myChars.Length; i++) {
				GameObject go = Singleton<Resource>.Instance.LoadInstance<GameObject>("Char/" + myChars[i].key);
				// A missing asset is logged and an empty object stands in for the model.
				if(go == null) {
					Logger.LogError("Char Object not found : " + myChars[i].key);
					go = new GameObject("Char/" + myChars[i].key);
				}
				// Models sit in a row along x, CHAR_WIDE apart, so index 3 lands at x = 120.
				go.transform.position = new Vector3(i * CHAR_WIDE, 0.0f, 0.0f);
				go.transform.eulerAngles = new Vector3(0.6049082f, 258.0959f, 310.2029f);
				Surfing player = go.GetComponent<Surfing>();
				// Removing the Surfing component keeps the display model from acting as a player;
				// Destroy takes effect at the end of the frame.
				UnityEngine.Object.Destroy(player);
				// The EffSturn child is removed from the selection model, and if it is absent that
				// is only logged.
				if(Util.FindChild(go.transform, "EffSturn") == null) {
					Logger.LogError("eff not found=" + go.name);
				}
				else {
					GameObject eff = Util.FindChild(go.transform, "EffSturn").gameObject;
					UnityEngine.Object.Destroy(eff);
				}
				myCharObjs[i] = go;
			}

			UpdateChars();
		}

		public void ReleaseChars()
		{
			for(int i = 0; myCharObjs != null && i < myCharObjs.Length;  i++)
			{
				if(myCharObjs[i] != null) {
					UnityEngine.Object.Destroy(myCharObjs[i]);
					myCharObjs[i] = null;
				}
			}
			myCharObjs = null;
			rotates = null;
			icons = null;
		}

		public void UpdateChars()
		{
			// Needs both an active object and isShow. LoadChars must have run, so that myCharObjs
			// lines up with the data GetMyChars reloads here.
			if(!gameObject.activeSelf || !IsShow) return;

			GetMyChars();

			// Unowned characters (isKeep false) get the selection shader tinted dark grey at 0.2
			// per channel, and owned ones get the normal shader in white.
			Color tColor = new Color(0.2f, 0.2f, 0.2f);

			for(int i = 0; i < myChars.Length; i++) {
				// Reading .material gives each renderer its own material instance, so the tint
				// leaves the shared asset as it is.
				MeshRenderer[] meshRenders = myCharObjs[i].GetComponentsInChildren<MeshRenderer>();
				for(int j = 0; j < meshRenders.Length; j++) {
					if(!myChars[i].isKeep) {
						meshRenders[j].material.shader = Singleton<GameMain>.Instance.charSelect;
						meshRenders[j].material.color = tColor;
					}
					else {
						meshRenders[j].material.shader = Singleton<GameMain>.Instance.charNormal;
						meshRenders[j].material.color = Color.white;
					}
				}
				
				SkinnedMeshRenderer[] skinRenders = myCharObjs[i].GetComponentsInChildren<SkinnedMeshRenderer>();
				for(int j = 0; j < skinRenders.Length; j++) {
					if(!myChars[i].isKeep) {
						skinRenders[j].material.shader = Singleton<GameMain>.Instance.charSelect;
						skinRenders[j].material.color = tColor;
					}
					else {
						skinRenders[j].material.shader = Singleton<GameMain>.Instance.charNormal;
						skinRenders[j].material.color = Color.white;
					}
				}
				// An owned model rotates in the scroller, and a new one shows the icon.
				rotates[i] = myChars[i].isKeep;
				icons[i] = myChars[i].isNew;
			}

			// Before the scroller is visible, these arrays reach it through Create instead.
			if(scr != null && scr.IsShow) {
				scr.UpdateInfo(icons, rotates);
			}
		}

		public void SetCurrentPos(CharKey key)
		{
			int key_idx = (int)key;
			if(scr != null && scr.IsShow) {
				scr.CurrentIdx = key_idx;
			}
		}

		void OnChangeSelected()
		{
			// The scroller raises this whenever the selection changes.
			txtCharName.text = myChars[scr.CurrentIdx].name;
			CheckButtonState();
		}

		public void CheckButtonState()
		{
			if(!gameObject.activeSelf) return;

			// All three buttons are hidden, then one is shown: Play if the character is owned, Buy
			// with its price if the route contains PAY, and Lock otherwise.
			btPlay.gameObject.SetActive(false);
			btBuy.gameObject.SetActive(false);
			btLock.gameObject.SetActive(false);

			if(myChars[scr.CurrentIdx].isKeep) {
				btPlay.gameObject.SetActive(true);
			}
			else if(myChars[scr.CurrentIdx].route.Contains("PAY")) {
				btBuy.gameObject.SetActive(true);
				txtBuyButton.text = "$ " + myChars[scr.CurrentIdx].price;
			}
			else {
				btLock.gameObject.SetActive(true);
			}

			// The sliders take the character's speed and dash time as raw values.
			sliderSpeed.value = myChars[scr.CurrentIdx].speed;
			sliderDash.value = myChars[scr.CurrentIdx].dashTime;
		}
		
		// Update is called once per frame
		void Update ()
		{
			if(IsShow)
			{
				// The key-hold state is copied each frame while the screen is shown, and Escape
				// acts like the cancel button.
				scr.IsKeyHold = GameMain.IsKeyHold;
				if(Input.GetKeyDown(KeyCode.Escape))
				{
					OnButtonCancel();
				}
			}
		}
	}
}
