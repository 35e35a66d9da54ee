/*
 * Each fact boots the game and drives it as a player would, through Start.Program commands such as
 * press, frames, tilt, drag, key and dialog. It then checks UI panels, PlayerPrefs, the player's
 * position and what the platform services recorded. The frame counts in the commands set how long
 * movement, animations and fades get before the checks run. Some facts read private state through
 * reflection, or place Exploder-tagged blocks under the player to force a collision.
 */
using System.Linq;
using System.Reflection;
using Falling;
using GameDataEditor;
using GooglePlayGames;
using Polo;
using Prime31;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>One short test a job of shared/JOBS.md, run as the start program runs it.</summary>
	public class JobTests : GameTest
	{
		[Fact]
		public void StartShowsOpeningWithSavedBestScore()
		{
			// The best score is saved before Boot, so the result panel must show it at start-up,
			// with no intro object left and the spinner off.
			PlayerPrefs.SetInt("Option0_bestScore", 42);
			Boot();
			Assert.Null(Object.FindObjectOfType<UIIntro>());
			Assert.True(Main.uiResult.gameObject.activeSelf);
			Assert.Equal("42", Main.uiResult.txtBestScore.text);
			Assert.False(Main.uiLoading.IsLoading());
		}

		[Fact]
		public void AttractRunPlacesBlocksBelowAndRecyclesAbove()
		{
			Boot();
			// In attract mode the dummy character falls by itself. After 120 frames it must be
			// more than 20 units down, with every block at most 20 above it and some below it, so
			// blocks are placed ahead of the fall and removed once passed.
			Run("frames 120");
			float y = Main.CurPlayer.transform.position.y;
			Assert.Same(Main.dummyChar, Main.CurPlayer);
			Assert.True(y < -20f);
			BlockInfo[] blocks = Object.FindObjectsOfType<BlockInfo>();
			Assert.NotEmpty(blocks);
			Assert.All(blocks, b => Assert.True(b.transform.position.y <= y + 20f));
			Assert.Contains(blocks, b => b.transform.position.y < y);
		}

		[Fact]
		public void PlayRunScoresByDepth()
		{
			Boot();
			Run("press GameMain.OnButtonPlayGame");
			Run("frames 300");
			Assert.StartsWith("SmartPenguin", Main.CurPlayer.name);
			Assert.True(Main.uiInGame.gameObject.activeSelf);
			// Depth is the negated y truncated to an int. For example, y = -63.7 gives
			// -(int)(-63.7) = 63 and the text "Score 63".
			int depth = -(int)Main.CurPlayer.transform.position.y;
			Assert.True(depth > 50);
			Assert.Equal("Score " + depth, Main.txtScore.text);
			// Hiding the in-game panel and pressing play again checks that a second run brings the
			// panel back within 70 frames.
			Main.uiInGame.HideUI();
			Run("press GameMain.OnButtonPlayGame");
			Run("frames 70");
			Assert.True(Main.uiInGame.gameObject.activeSelf);
		}

		[Fact]
		public void TiltSteersAndCalibrationMakesItNeutral()
		{
			Boot();
			Run("press GameMain.OnButtonPlayGame");
			Run("frames 30");
			float x0 = Main.CurPlayer.transform.position.x;
			Run("tilt 0.3 0 0");
			Run("frames 30");
			float x1 = Main.CurPlayer.transform.position.x;
			// A tilt of 0.3 on x must move the player more than one unit in 30 frames. After
			// calibration the same tilt counts as neutral, so the player drifts less than 0.2.
			Assert.True(x1 - x0 > 1f);
			Run("press GameMain.OnButtonCalibaration");
			Run("frames 30");
			Assert.True(Mathf.Abs(Main.CurPlayer.transform.position.x - x1) < 0.2f);
		}

		[Fact]
		public void PhaseBlockChangesThemeAndSpeed()
		{
			Boot();
			Run("press GameMain.OnButtonPlayGame");
			// Stops at a theme change or at death; the next assert makes sure it was the theme
			// that changed.
			Assert.True(RunUntil(() => MapColorMgr.Instance.CurColor != MapColorMgr.ColorTable.GREEN || Player.IsDeath));
			Assert.False(Player.IsDeath);
			Assert.True(Main.CurPlayer.transform.position.y < -200f);
			Assert.Equal(MapColorMgr.ColorTable.BROWN, MapColorMgr.Instance.CurColor);
			Assert.Equal(MapColorMgr.Instance.CurFogColor, RenderSettings.fogColor);
			Assert.Equal(MapColorMgr.Instance.CurFogColor, Singleton<Polo.Camera>.Instance.Main.backgroundColor);
			float y0 = Main.CurPlayer.transform.position.y;
			EngineHost.Step();
			float fall = y0 - Main.CurPlayer.transform.position.y;
			// One frame's fall must match (22.9 + 5 × 0.5) × 1.1 / 60 = 27.94 / 60 ≈ 0.466 units,
			// to three decimals.
			Assert.Equal((22.9f + 5f * 0.5f) * 1.1f / 60f, fall, 3);
		}

		[Fact]
		public void ItemMakesInvincibleThenRestores()
		{
			Boot();
			Run("press GameMain.OnButtonPlayGame");
			Run("frames 10");
			// The item is a private MapEngine field read through reflection. It is moved one unit
			// under the player so the fall reaches it within five frames.
			GameObject item = (GameObject)typeof(MapEngine).GetField("item", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(MapEngine.Instance);
			item.SetActive(true);
			item.transform.position = Main.CurPlayer.transform.position + new Vector3(0f, -1f, 0f);
			Run("frames 5");
			Assert.True(Player.IsUnbeatable);
			Assert.False(item.activeSelf);
			Assert.Contains("BGM/play_02", Start.Program.Show());
			Assert.True(Main.uiInGame.sldDash.gameObject.activeSelf);
			// A block two units below would normally stop the player. While unbeatable, the block
			// must be switched off instead, the player must live, and the dash slider must start
			// dropping from 1.
			GameObject block = Block(Main.CurPlayer.transform.position + new Vector3(0f, -2f, 0f), new Vector3(3f, 1f, 3f));
			Run("frames 10");
			Assert.False(block.activeSelf);
			Assert.False(Player.IsDeath);
			Assert.True(Main.uiInGame.sldDash.value < 1f);
			// After 400 more frames the effect has run out: the slider is hidden and the reported
			// music is back on play_01.
			Run("frames 400");
			Assert.False(Player.IsUnbeatable);
			Assert.False(Main.uiInGame.sldDash.gameObject.activeSelf);
			Assert.Contains("music: BGM/play_01\n", Start.Program.Show());
		}

		[Fact]
		public void SideCrashStunsThenGivesControlBack()
		{
			Boot();
			Run("press GameMain.OnButtonPlayGame");
			Run("frames 30");
			Vector3 p = Main.CurPlayer.transform.position;
			// The block spans x+0.7 to x+1.7 and 1 to 5 units below the player, so tilting right
			// drives the player into its side rather than onto its top.
			Block(p + new Vector3(1.2f, -3f, 0f), new Vector3(1f, 4f, 1f));
			Run("tilt 0.4 0 0");
			Assert.True(RunUntil(() => !Player.IsControl, 120));
			Assert.False(Player.IsDeath);
			Run("tilt 0 0 0");
			// Control stays lost for more than 60 frames after the crash but returns within 80.
			// After that, the rotation must settle back to within one degree of upright.
			Run("frames 60");
			Assert.False(Player.IsControl);
			Run("frames 20");
			Assert.True(Player.IsControl);
			Assert.True(RunUntil(() => Quaternion.Angle(Main.CurPlayer.transform.rotation, Quaternion.identity) <= 1f, 300));
		}

		[Fact]
		public void LandingOnATopEndsTheRun()
		{
			Boot();
			Run("press GameMain.OnButtonPlayGame");
			Run("frames 60");
			// A 4 by 4 slab three units straight below is met on its top face. That ends the run
			// and records a GameResult analytics event.
			Block(Main.CurPlayer.transform.position + new Vector3(0f, -3f, 0f), new Vector3(4f, 1f, 4f));
			Assert.True(RunUntil(() => Player.IsDeath, 60));
			Assert.Contains(UnityEngine.Analytics.Analytics.Events, e => e.name == "GameResult");
			// Waits up to 1200 frames for the result panel to replace the in-game one. A first
			// run's score must exceed 10 and become the best score, both shown and saved under
			// Option0_bestScore.
			Assert.True(RunUntil(() => Main.uiResult.gameObject.activeSelf && !Main.uiInGame.gameObject.activeSelf, 1200));
			string score = Main.uiResult.txtScore.text;
			Assert.True(int.Parse(score) > 10);
			Assert.Equal(score, Main.uiResult.txtBestScore.text);
			Assert.Equal(int.Parse(score), PlayerPrefs.GetInt("Option0_bestScore"));
			// After death the balloon dummy holds a child, and block meshes have faded below full
			// alpha.
			Assert.NotNull(Util.FindChild(Main.CurPlayer.transform, "DummyBallons").GetChild(0));
			MeshRenderer faded = Object.FindObjectsOfType<BlockInfo>().SelectMany(b => b.GetComponentsInChildren<MeshRenderer>()).First();
			Assert.True(faded.material.color.a < 1f);
			Run("press GameMain.OnButtonPlayGame");
			Run("frames 60");
			// Starts from the player's y, subtracts one frame's fall of (22.9 + 2.5) / 60 ≈ 0.423,
			// then 0.1 more. The unit cube centred 0.5 lower has its top face at that height and
			// its edge at x = 0.01. Touching it within ten frames must count as death, not as a
			// side crash.
			float top = Main.CurPlayer.transform.position.y - (22.9f + 5f * 0.5f) / 60f - 0.1f;
			Block(new Vector3(0.51f, top - 0.5f, 0f), Vector3.one);
			Assert.True(RunUntil(() => Player.IsDeath || !Player.IsControl, 10));
			Assert.True(Player.IsDeath);
		}

		[Fact]
		public void CharacterSelectShowsPlaysAndCancels()
		{
			Boot();
			Run("press GameMain.OnButtonCharacter");
			Run("frames 70");
			UIChar ui = Main.uiChar;
			// Twenty-seven skinned meshes on the CharacterSelect layer, matching the 27 characters
			// the rule tests walk through.
			Assert.Equal(27, Object.FindObjectsOfType<SkinnedMeshRenderer>().Count(r => r.gameObject.layer == LayerMask.NameToLayer("CharacterSelect")));
			Assert.Equal("Smart Penguin", ui.txtCharName.text);
			Assert.True(ui.btPlay.gameObject.activeSelf);
			Transform cam = Object.FindObjectsOfType<UnityEngine.Camera>().First(c => c.name.StartsWith("Scroller_Camera")).transform;
			// A drag of -300 moves the scroller camera to between 1 and 1.5 on x. After 60 frames
			// another character is selected, and exactly one of play, buy and lock is shown.
			Run("drag -300");
			Assert.InRange(cam.position.x, 1f, 1.5f);
			Run("frames 60");
			Assert.NotEqual("Smart Penguin", ui.txtCharName.text);
			Assert.Equal(1, new[] { ui.btPlay, ui.btBuy, ui.btLock }.Count(b => b.gameObject.activeSelf));
			Run("key Escape");
			Run("press GameMain.OnButtonCharacter");
			Run("frames 70");
			Assert.True(ui.gameObject.activeSelf);
			// The first Escape closes the selection right after it opens, and the button opens it
			// again. The second Escape closes it within 70 frames and brings back the result
			// panel.
			Run("key Escape");
			Run("frames 70");
			Assert.False(ui.gameObject.activeSelf);
			Assert.True(Main.uiResult.gameObject.activeSelf);
			Run("press GameMain.OnButtonCharacter");
			Run("frames 70");
			// Playing from the selection stores SmartPenguin as the current character and starts a
			// run with it.
			Run("press UIChar.OnButtonPlay");
			Run("frames 10");
			Assert.Equal("SmartPenguin", Data.optionData.curCharKey);
			Assert.StartsWith("SmartPenguin", Main.CurPlayer.name);
			Assert.True(Main.uiInGame.gameObject.activeSelf);
		}

		[Fact]
		public void BuyAnswersUnpaidUnlessATestSetsThePurchase()
		{
			Boot();
			Run("press GameMain.OnButtonCharacter");
			Run("frames 70");
			// Selecting DepressedLion directly and rechecking the buttons puts its price on the
			// buy button.
			Main.uiChar.SetCurrentPos(CharKey.DepressedLion);
			Main.uiChar.CheckButtonState();
			Assert.Equal("$ 1.99", Main.uiChar.txtBuyButton.text);
			Run("press UIChar.OnButtonBuy");
			// The spinner shows at once. Two frames later an unpaid purchase answers with a Notice
			// dialog, and the character stays unowned.
			Assert.True(Main.uiLoading.IsLoading());
			Run("frames 2");
			Assert.False(Main.uiLoading.IsLoading());
			Assert.Equal("Notice", AndroidDialogAndToastBinding.OpenDialog.Title);
			Assert.False(Data.GetCharInfo(CharKey.DepressedLion).isKeep);
			// Once the product is marked purchased, buying again makes the character owned and
			// new, and the play button appears.
			GoogleIAB.SetPurchasedForTest("depressedlion");
			Run("press UIChar.OnButtonBuy");
			Run("frames 2");
			Assert.True(Data.GetCharInfo(CharKey.DepressedLion).isKeep);
			Assert.True(Data.GetCharInfo(CharKey.DepressedLion).isNew);
			Assert.True(Main.uiChar.btPlay.gameObject.activeSelf);
		}

		[Fact]
		public void RestoreAppliesReportedPurchases()
		{
			Boot();
			Run("press GameMain.OnButtonCharacter");
			Run("frames 70");
			GoogleIAB.SetPurchasedForTest("Chiller");
			// Answering yes to a Tag_Restore popup applies the purchases GoogleIAB reports: the
			// marked Chiller becomes owned and an unmarked character does not.
			Singleton<NativeMgr>.Instance.ShowMsgPopup("Notice", "owned", "Tag_Restore");
			Run("dialog yes");
			Run("frames 2");
			Assert.True(Data.GetCharInfo(CharKey.Chiller).isKeep);
			Assert.False(Data.GetCharInfo(CharKey.SmartPhone).isKeep);
		}

		[Fact]
		public void RewardedAdOpensGiftBoxThatGrantsAGiftCharacter()
		{
			Boot();
			Assert.True(Main.uiResult.btGift.gameObject.activeSelf);
			// Pressing the ads button uses up the movie gift and hides the gift button. The gift
			// time is saved to PlayerPrefs straight away, not only at a later save.
			Run("press GameMain.OnButtonAds");
			Assert.False(Data.CanRecvMovieGift());
			Assert.False(Main.uiResult.btGift.gameObject.activeSelf);
			Assert.Equal(Data.optionData.lastDailyGiftTime, PlayerPrefs.GetString("Option0_lastDailyGiftTime"));
			Run("frames 130");
			Transform gift = Main.uiRandomBox.charDummy.GetChild(0);
			// The gift box holds a cloned character. Removing "(Clone)" from its name gives the
			// key, which must belong to a GIFT-route character that is now owned.
			GDECharData info = Data.GetCharInfo(gift.name.Replace("(Clone)", ""));
			Assert.Contains("GIFT", info.route);
			Assert.True(info.isKeep);
			Assert.True(Main.uiRandomBox.btContinue.gameObject.activeSelf);
			// Continue closes the box within 70 frames, brings back the result panel and leaves
			// the main camera enabled.
			Run("press UIRandomBox.OnButtonContinue");
			Run("frames 70");
			Assert.False(Main.uiRandomBox.gameObject.activeSelf);
			Assert.True(Main.uiResult.gameObject.activeSelf);
			Assert.True(Singleton<Polo.Camera>.Instance.Main.enabled);
		}

		[Fact]
		public void LeaderboardSignsInAndReportsBestScore()
		{
			PlayerPrefs.SetInt("Option0_bestScore", 77);
			Boot();
			// Captured collects the console output of the press. The press must sign in and report
			// the saved best score of 77 as the only score.
			string output = Captured(() => Run("press GameMain.OnButtonLeatherboard"));
			Assert.True(Social.localUser.authenticated);
			Assert.Equal(77L, ((PlayGamesPlatform)Social.Active).Scores.Single().score);
			Assert.Contains("Leaderboard:", output);
			Assert.False(Main.uiLoading.IsLoading());
		}

		[Fact]
		public void AchievementsReportEachThresholdOnce()
		{
			Boot();
			Assert.Contains("Achievements:", Captured(() => Run("press GameMain.OnButtonAchievement")));
			// Setting 600 twice must report the 100, 250 and 500 thresholds once each, in that
			// order. The second call adds nothing.
			Run("press Achievement.SetAchievement 600");
			Run("frames 5");
			Run("press Achievement.SetAchievement 600");
			Run("frames 5");
			var ids = ((PlayGamesPlatform)Social.Active).Progress.Select(p => p.id).ToArray();
			Assert.Equal(new[] { "YOUR_ACHIEVEMENT_ID_100", "YOUR_ACHIEVEMENT_ID_250", "YOUR_ACHIEVEMENT_ID_500" }, ids);
		}

		[Fact]
		public void EscapeAsksToExitAndYesQuits()
		{
			Boot();
			Run("press GameMain.OnButtonPlayGame");
			Run("frames 70");
			// Escape during a run opens the Exit dialog, and answering no must not request a quit.
			Run("key Escape");
			Assert.Equal("Exit", AndroidDialogAndToastBinding.OpenDialog.Title);
			Assert.Equal("Are you sure you want to quit?", AndroidDialogAndToastBinding.OpenDialog.Message);
			Run("dialog no");
			Assert.False(EngineHost.QuitRequested);
			// The quit panel opened by ShowUI stays active until 70 frames after its No button is
			// pressed.
			Run("press UIQuit.ShowUI");
			Run("frames 70");
			Run("press UIQuit.OnButtonQuitNo");
			Run("press UIQuit.ShowUI");
			Run("frames 70");
			Assert.True(Main.uiQuit.gameObject.activeSelf);
			Run("press UIQuit.OnButtonQuitNo");
			Run("frames 70");
			Assert.False(Main.uiQuit.gameObject.activeSelf);
			// Escape followed by yes sets QuitRequested.
			Run("key Escape");
			Run("dialog yes");
			Assert.True(EngineHost.QuitRequested);
		}

		[Fact]
		public void CrossPromotionOpensLinkAndSavesFlag()
		{
			Boot();
			// ShowCheesy swaps in its promotion sprite. Free play then opens that promotion's URL
			// and saves the flag as 1.
			Run("press UIPromo.ShowCheesy");
			Assert.Same(Main.uiPromo.spPromoCheesy, Main.uiPromo.imgPromo.sprite);
			Run("frames 70");
			Run("press UIPromo.OnButtonFreePlay");
			Assert.Contains(EngineHost.OpenedUrls, u => u.Contains("CheesyStreet"));
			Assert.Equal(1, PlayerPrefs.GetInt("Option0_isCrossPromoCheesy"));
			// The second promotion's cancel hides the panel within 70 frames and brings back the
			// result panel.
			Run("press UIPromo.ShowJumpu");
			Run("frames 70");
			Assert.True(Main.uiPromo.gameObject.activeSelf);
			Run("press UIPromo.OnButtonCancel");
			Run("frames 70");
			Assert.False(Main.uiPromo.gameObject.activeSelf);
			Assert.True(Main.uiResult.gameObject.activeSelf);
		}

		[Fact]
		public void DebugConsoleButtonShowsConsole()
		{
			Boot();
			Run("press GameMain.OnButtonDebugConsole");
			Assert.True(Opencoding.Console.DebugConsole.IsVisible);
		}
	}
}
