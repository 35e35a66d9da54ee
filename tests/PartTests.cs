/*
 * Each fact calls one game component directly instead of going through start-program commands.
 * Most run after Boot, but several build their own GameObjects and only step the engine. Checks
 * read component fields, PlayerPrefs, output collected by Captured, or the music line in
 * Start.Program.Show's report. Gift times come from DateTime.Now ticks stored as strings, so their
 * ranges leave a few seconds of slack.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Falling;
using GameDataEditor;
using Polo;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
	/// <summary>The jobs that are run through one part of the game.</summary>
	public class PartTests : GameTest
	{
		[Fact]
		public void OptionsComeBackAndResetToDefaults()
		{
			Boot();
			Data.optionData.bestScore = 12;
			Data.optionData.isMute = true;
			Data.optionData.curCharKey = "Apple";
			// The options must survive EngineHost.Reset and a second Boot, so they are saved where
			// a host reset does not reach.
			EngineHost.Reset();
			Boot();
			GDEOptionData option = Data.optionData;
			Assert.Equal(12, option.bestScore);
			Assert.True(option.isMute);
			Assert.Equal("Apple", option.curCharKey);
			// Reset_bestScore clears only that field. ResetAll restores every default and deletes
			// the saved keys, as the missing Option0_isMute shows.
			option.Reset_bestScore();
			Assert.Equal(0, option.bestScore);
			Assert.True(option.isMute);
			option.ResetAll();
			Assert.False(option.isMute);
			Assert.Equal("", option.curCharKey);
			Assert.False(PlayerPrefs.HasKey("Option0_isMute"));
			Assert.Equal("Exit", GameData.GetStr(StringKey.EXIT));
			// Changing the host language changes what GetStr returns for the same key.
			EngineHost.Language = SystemLanguage.Korean;
			Assert.Equal("종료", GameData.GetStr(StringKey.EXIT));
		}

		[Fact]
		public void GiftTimersFollowSavedTicks()
		{
			Boot();
			Assert.True(Data.CanRecvTimeGift());
			Assert.True(Data.CanRecvMovieGift());
			Data.OnTimeGift();
			Data.OnMovieGift();
			Assert.False(Data.CanRecvTimeGift());
			// After claiming, the time gift waits six hours: 21600 seconds remain, with the lower
			// bound of 21595 allowing for seconds that pass during the test.
			Assert.InRange(Data.GetRemainTimeGift(), 6 * 3600 - 5, 6 * 3600);
			Assert.False(Data.CanRecvMovieGift());
			// Ticks stored 181 seconds back make the movie gift available again, and ticks six
			// hours and one second back do the same for the time gift.
			Data.optionData.lastDailyGiftTime = DateTime.Now.AddSeconds(-181).Ticks.ToString();
			Assert.True(Data.CanRecvMovieGift());
			Data.optionData.lastFreeGiftTime = DateTime.Now.AddHours(-6).AddSeconds(-1).Ticks.ToString();
			Assert.True(Data.CanRecvTimeGift());
		}

		[Fact]
		public void SpinnerStaysUntilEveryCallerHidesIt()
		{
			Boot();
			UILoading loading = Main.uiLoading;
			object a = new object(), b = new object();
			// The spinner stays while any caller that showed it has not hidden it. With none left,
			// both the background and the icon are disabled.
			loading.ShowLoading(a);
			loading.ShowLoading(b);
			loading.HideLoading(a);
			Assert.True(loading.IsLoading());
			Assert.True(loading.imgIcon.enabled);
			loading.HideLoading(b);
			Assert.False(loading.IsLoading());
			Assert.False(loading.imgBg.enabled);
			// One HideLoading does not undo two shows by the same caller.
			loading.ShowLoading(a);
			loading.ShowLoading(a);
			loading.HideLoading(a);
			Assert.True(loading.IsLoading());
		}

		[Fact]
		public void MusicPlaysOneTrackWithFeverOverIt()
		{
			// Mute is saved before Boot, so every reported track carries "(muted)".
			PlayerPrefs.SetInt("Option0_isMute", 1);
			Boot();
			SoundBGM bgm = Singleton<SoundBGM>.Instance;
			bgm.Play(SoundBGM.BGMList.OUTGAME);
			EngineHost.Step();
			Assert.Contains("music: BGM/result (muted)\n", Start.Program.Show());
			// The fever overlap switches the reported track to play_02 within 70 frames, and
			// restoring goes back to result. After Stop, Play reports result again within two
			// frames.
			bgm.OverlapFeverBGM();
			EngineHost.Frames(70);
			Assert.Contains("music: BGM/play_02 (muted)\n", Start.Program.Show());
			bgm.RestoreFeverBGM();
			EngineHost.Frames(70);
			Assert.Contains("music: BGM/result (muted)\n", Start.Program.Show());
			bgm.Stop();
			bgm.Play(SoundBGM.BGMList.OUTGAME);
			EngineHost.Frames(2);
			Assert.Contains("music: BGM/result (muted)\n", Start.Program.Show());
		}

		[Fact]
		public void LoggingNeedsATargetAndReleaseKeepsErrorsOnly()
		{
			// In a release build, boot turns info logging off and keeps errors on. Polo.Log.Msg
			// prints nothing until LOG_TARGET_FILE is set on its singleton.
			EngineHost.IsDebugBuild = false;
			Boot();
			Assert.False(DisableLogging.Logger.enableLogInfo);
			Assert.True(DisableLogging.Logger.enableLogError);
			Assert.Equal("", Captured(() => DisableLogging.Logger.Log("info")));
			Assert.Equal("", Captured(() => Polo.Log.Msg("quiet")));
			Singleton<Polo.Log>.Instance.LOG_TARGET_FILE = true;
			Assert.Contains("loud", Captured(() => Polo.Log.Msg("loud")));
		}

		[Fact]
		public void HeadLookBendsChainWithinLimits()
		{
			GameObject root = new GameObject("root");
			Transform neck = new GameObject("neck").transform;
			neck.parent = root.transform;
			Transform head = new GameObject("head").transform;
			head.parent = neck;
			head.localPosition = Vector3.up;
			Transform nub = new GameObject("nub").transform;
			nub.parent = head;
			nub.localPosition = Vector3.forward;
			Transform tail = new GameObject("tail").transform;
			tail.parent = root.transform;
			tail.localPosition = Vector3.up;
			HeadLook look = root.AddComponent<HeadLook>();
			look.headNub = nub;
			look.target = new Vector3(10f, 1f, 0f);
			// A segment held at rest ahead of the head's must not stop the head from bending.
			look.segments = new[] { new BendingSegment { firstTransform = tail, lastTransform = tail, responsiveness = 5f, bendingMultiplier = 1f },
				new BendingSegment { firstTransform = neck, lastTransform = head, maxBendingAngleH = 30f, maxBendingAngleV = 30f, maxBendingAngleV_UP = 30f, responsiveness = 5f, bendingMultiplier = 1f, maxAngleDifference = 180f } };
			// Both joints are set back to identity before each of the 300 steps, so the rotation
			// read afterwards is what the last step applied to a resting chain.
			for (int i = 0; i < 300; i++)
			{
				neck.localRotation = head.localRotation = Quaternion.identity;
				EngineHost.Step();
			}
			// The target at (10, 1, 0) lies to the right. The head's forward must turn toward +x
			// by 10 to 31 degrees, near the 30-degree horizontal limit.
			float yaw = Vector3.Angle(Vector3.forward, head.rotation * Vector3.forward);
			Assert.InRange(yaw, 10f, 31f);
			Assert.True((head.rotation * Vector3.forward).x > 0f);
		}

		[Fact]
		public void ItemFlyRisesSpinsFadesAndHides()
		{
			GameObject go = new GameObject("fly");
			MeshRenderer r = go.AddComponent<MeshRenderer>();
			ItemFlyOnHead fly = go.AddComponent<ItemFlyOnHead>();
			// One step with no call leaves the renderer off. Twenty-four frames after ShowItemFly
			// it has risen to between 11 and 14, spun, and faded to about half alpha; 30 more
			// frames hide it.
			EngineHost.Step();
			Assert.False(r.enabled);
			fly.ShowItemFly();
			EngineHost.Frames(24);
			Assert.True(r.enabled);
			Assert.InRange(go.transform.localPosition.y, 11f, 14f);
			Assert.InRange(r.material.GetColor("_Color").a, 0.4f, 0.6f);
			Assert.NotEqual(0f, go.transform.eulerAngles.y);
			EngineHost.Frames(30);
			Assert.False(r.enabled);
		}

		[Fact]
		public void FrustumCullingOffGrowsMeshBounds()
		{
			GameObject go = new GameObject("mesh");
			// The object sits 1000 units out. After one step the mesh bounds are 500 on each side,
			// centred on the local origin.
			go.transform.position = new Vector3(1000f, 0f, 0f);
			MeshFilter filter = go.AddComponent<MeshFilter>();
			go.AddComponent<IgnoreFrustumCulling>();
			EngineHost.Step();
			Assert.Equal(Vector3.one * 500f, filter.mesh.bounds.size);
			Assert.Equal(Vector3.zero, filter.mesh.bounds.center);
		}

		[Fact]
		public void FaderTakesTheColour()
		{
			GameObject go = new GameObject("fader", typeof(RectTransform));
			UFader fader = go.AddComponent<UFader>();
			fader.fadeImage = go.AddComponent<Image>();
			fader.SetColor(new Color(0f, 0f, 0f, 0.5f));
			Assert.Equal(new Color(0f, 0f, 0f, 0.5f), fader.fadeImage.color);
		}

		[Fact]
		public void DecryptGivesTextBackOnlyWithTheRightPass()
		{
			// Encrypts with AES under a 32-byte PBKDF2-SHA1 key made from "pass" with 1000
			// iterations. GDECrypto with the same salt and IV must return the text, Korean
			// included, while a wrong pass gives an empty string.
			byte[] salt = Encoding.UTF8.GetBytes("salt-of-16-bytes"), iv = new byte[16];
			byte[] key = Rfc2898DeriveBytes.Pbkdf2("pass", salt, 1000, HashAlgorithmName.SHA1, 32);
			string text = "{\"name\":\"상자\",\"text\":\"떨어지는 캐릭터\",\"score\":12}";
			byte[] plain = Encoding.UTF8.GetBytes(text), cipher;
			using (Aes aes = Aes.Create())
				cipher = aes.CreateEncryptor(key, iv).TransformFinalBlock(plain, 0, plain.Length);
			Assert.Equal(text, new GDECrypto { Pass = "pass", Salt = salt, IV = iv }.Decrypt(cipher));
			Assert.Equal("", new GDECrypto { Pass = "wrong", Salt = salt, IV = iv }.Decrypt(cipher));
		}

		[Fact]
		public void NativeMessagesGoThroughTheDialogStandIn()
		{
			Boot();
			NativeMgr native = Singleton<NativeMgr>.Instance;
			// The toast goes to the console. A popup with an empty tag has a single OK button. The
			// given device name turns IsCurvedSupported off.
			Assert.Contains("Toast: hello", Captured(() => native.ShowNativeToast("hello")));
			native.ShowMsgPopup("Notice", "text", "");
			Assert.Equal("text", AndroidDialogAndToastBinding.OpenDialog.Message);
			Assert.Equal("OK", AndroidDialogAndToastBinding.OpenDialog.Buttons);
			Assert.True(native.IsCurvedSupported());
			EngineHost.DeviceName = "SM-E300K";
			Assert.False(native.IsCurvedSupported());
		}
	}
}
