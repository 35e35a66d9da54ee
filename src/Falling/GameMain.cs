/*
 * Drives the main scene: it creates the shared managers, loads data and options, shows the opening
 * screen with a dummy player, and restarts the run. The current player object and its Surfing
 * component are held together; assigning CurPlayer clears the cached Surfing, so the next
 * CurSurfing read fetches it from the new object. ChangeCharacter swaps the player and wires score
 * text, drip text and the exploder into its Surfing. RestartGame then resets map, colors, camera,
 * music and gyro around that player, and button handlers route to ads, Google Play, character and
 * result screens.
 */
using Opencoding.Console;
using Exploder;
using Polo;
using UnityEngine;
using UnityEngine.UI;
using Logger = DisableLogging.Logger;

namespace Falling
{
	public class GameMain : Singleton<GameMain> 
	{
		public UIInGame	 uiInGame;
		public UILoading uiLoading;
		public UIResult  uiResult;
		public UIChar    uiChar;
		public UIRandomBox uiRandomBox;
		public UIQuit    uiQuit;
		public UIPromo   uiPromo;
		public Button	 debugConsole;
		
		public Shader charNormal;
		public Shader charFever;
		public Shader charSelect;
		public Shader mapTrans;
		public GameObject dummyChar;
		public Text txtScore;
		public Text txtBestScore;
		public Text txtDogDrip;
		public ExploderObject Exploder;

		protected GameObject _curPlayer;
		public GameObject CurPlayer
		{
			get { return _curPlayer; }
			set { _curPlayer = value; _curSurfing = null; }
		}
		protected Surfing _curSurfing;
		public Surfing CurSurfing
		{
			get { if(_curSurfing == null && CurPlayer != null) { _curSurfing = CurPlayer.GetComponent<Surfing>(); } return _curSurfing; }
			protected set { _curSurfing = value; }
		}
		
		/// <summary>
		/// Each value is cached on first read, with -1 as the not-yet-computed marker, so later
		/// resolution changes are not picked up. Dividing the shorter side by 768 and the longer by
		/// 1024 gives the same result in either orientation; for 1080x1920, ScreenWeight is 1.40625
		/// and ScreenWeightW is 1.875.
		/// </summary>
		private static float screenWeight = -1f;
		private static float screenWeightW = -1f;
		private static float invScreenWeight = -1f;
		private static float invScreenWeightW = -1f;
		
		public bool check = false;
		
		public static float ScreenWeight
		{
			get { if(screenWeight < 0) { screenWeight = Mathf.Min(Screen.width,Screen.height)/768f; } return screenWeight; }
		}
		public static float ScreenWeightW
		{
			get { if(screenWeightW < 0) { screenWeightW = Mathf.Max(Screen.width,Screen.height)/1024f; } return screenWeightW; }
		}
		public static float InvScreenWeight
		{
			get { if(invScreenWeight < 0) { invScreenWeight = 768f/Mathf.Min(Screen.width,Screen.height); } return invScreenWeight; }
		}
		public static float InvScreenWeightW
		{
			get { if(invScreenWeightW < 0) { invScreenWeightW = 1024f/Mathf.Max(Screen.width,Screen.height); } return invScreenWeightW; }
		}
		/// <summary>
		/// True while a UI element holds selection or the loading overlay is up.
		/// </summary>
		public static bool IsKeyHold {
			get {
				if (UnityEngine.EventSystems.EventSystem.current != null &&
				    UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject != null) {
					return true;
				}
				
				if (Singleton<GameMain>.Instance.uiLoading.IsLoading ()) {
					return true;
				}

				return false;
			}
		}
		
		public static UILoading Loading { 
			get { return Singleton<GameMain>.Instance.uiLoading; }
		}
		public int BestScore{
			set {
				// Only a higher score replaces the saved best, but the best-score text is
				// refreshed on every assignment.
				if(Singleton<GameData>.Instance.optionData.bestScore < value) {
					Singleton<GameData>.Instance.optionData.bestScore = value;
				}
				txtBestScore.text = Singleton<GameData>.Instance.optionData.bestScore.ToString();
			}
			get {
				return Singleton<GameData>.Instance.optionData.bestScore;
			}
		}
		
		public static GameMenu PrevGameMenu{ get; set;}
		
		private void Start()
		{
			// Prepare 
			Singleton<MapEngine>.Create();
			Singleton<SoundBGM>.Create();
			Singleton<GameData>.Create();
			Singleton<MapColorMgr>.Create();
			Singleton<Gyro>.Create();
			Singleton<UnityAdsManager>.Create();
			Singleton<UnityAnalyticsMgr>.Create();
			Singleton<NativeMgr>.Create();
			
			// GameData must exist before its tables and options load. Loading happens before
			// IAPManager is created and before the character and best-score setup below reads the
			// options.
			Singleton<GameData>.Instance.LoadTable();
			Singleton<GameData>.Instance.LoadOption();
			Singleton<IAPManager>.Create();
		
			Application.targetFrameRate = 60;
			// -1 is Unity's never-sleep value, keeping the screen on.
			Screen.sleepTimeout = -1;
			
			// Set UI
			uiResult.ShowOpenning();
			// CHAR_KEY_MAX selects the scene's dummy character for the opening screen.
			ChangeCharacter(CharKey.CHAR_KEY_MAX);
			BestScore = Singleton<GameData>.Instance.optionData.bestScore;
			Invoke("RestartGame", 0.01f);
		}
		
		public void RestartGame()
		{
			// The dummy character gets no in-game UI.
			if(CurSurfing.myType != CharKey.DummyChar) {
				uiInGame.ShowUI();
			}
			uiResult.HideUI();
			Singleton<MapColorMgr>.Instance.ResetColorLevel();
			Singleton<MapEngine>.Instance.InitBlocks();
			Singleton<Polo.Camera>.Instance.SmoothLookAtOff (true);
			
			CurSurfing.Init();
			Singleton<GameData>.Instance.RemoveNewTag(CurSurfing.myType);
			
			// The camera snaps to a fixed point looking straight down, then moves smoothly toward
			// the player.
			Singleton<Polo.Camera>.Instance.Main.transform.position = new Vector3(0, 4.5f, 0);
			Singleton<Polo.Camera>.Instance.Main.transform.eulerAngles = new Vector3(90, 0, 0);
			
			Singleton<Polo.Camera>.Instance.SmoothMove (CurPlayer.transform, 3);
			Singleton<SoundBGM>.Instance.Play(SoundBGM.BGMList.NORMAL);
			
			OnButtonCalibaration();
		}
		
		public void ChangeCharacter(CharKey key)
		{
			// Asking for the character already in use does nothing, keeping the existing object
			// and its state.
			if(CurSurfing != null && key == CurSurfing.myType) {
				return;
			}

			if(CurPlayer != null)
				Destroy(CurPlayer);
			CurPlayer = null;
			CurSurfing = null;
			
			if(key == CharKey.CHAR_KEY_MAX) {
				CurPlayer = dummyChar;
			}
			else {
				var charInfo =Singleton<GameData>.Instance.GetCurrentChar();
				// A real character is loaded from the resource path Char/ plus the saved current
				// character's key; the key argument only chooses between this and the dummy.
				CurPlayer = Singleton<Resource>.Instance.LoadInstance<GameObject>("Char/" + charInfo.key);
			}
			
			CurSurfing = CurPlayer.GetComponent<Surfing>();
			CurSurfing.txtScore = txtScore;
			CurSurfing.txtDogDrip = txtDogDrip;
			CurSurfing.Exploder = Exploder;
		}
		
		public void OnButtonCalibaration()
		{
			Singleton<Gyro>.Instance.Calibration();
		}
		
		public void OnButtonPlayGame()
		{
			// Stops the old player's coroutines before it is replaced and the run restarted; the
			// collider is enabled only after RestartGame has reset the player.
			CurSurfing.StopAllCoroutines();
			ChangeCharacter(Singleton<GameData>.Instance.GetCurrentChar().key.ToEnum<CharKey>());
			RestartGame();
			CurSurfing.boxCollider.enabled = true;
		}
		
		public void OnButtonDebugConsole()
		{
			
			DebugConsole.IsVisible = true;
		}
		
		public void OnButtonAds()
		{
			Singleton<UnityAdsManager>.Instance.PlayAd(OnAdsDone, "rewardedVideo");
		}
		
		public void OnButtonLeatherboard()
		{
			Singleton<GooglePlayManager>.Instance.SendScore(BestScore);
		}
		
		public void OnButtonAchievement()
		{
			Singleton<GooglePlayManager>.Instance.ShowAchievementBoard();
		}
		
		public void OnAdsDone()
		{
			Logger.Log("OnAdsDone");
			// A finished ad starts the movie gift cooldown and refreshes the gift button before
			// the random box screen opens.
			Singleton<GameData>.Instance.OnMovieGift();
			uiResult.UpdateGiftButton();
			uiResult.HideUI();
			uiRandomBox.ShowUI();
		}
		
		public void OnButtonCharacter()
		{
			uiResult.HideUI();
			uiChar.ShowUI();
		}
	}
}
