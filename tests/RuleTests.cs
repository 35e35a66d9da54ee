/*
 * Facts that check the rules the jobs depend on. Many reach private members through Field and
 * Call, which look up non-public instance members by name; a missing name makes GetField or
 * GetMethod return null, and the next call then throws. Placement, pooling, theme cycling, the
 * character buttons, the gift draw weights and the purchase failure answers are each checked
 * against data read back from the game.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Falling;
using GameDataEditor;
using Polo;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>The rules the jobs rest on.</summary>
	public class RuleTests : GameTest
	{
		static object Field(object owner, string name)
		{
			return owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
		}

		static object Call(object owner, string name, params object[] args)
		{
			return owner.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(owner, args);
		}

		/// <summary>
		/// Enables the box collider just long enough to read its world bounds, then leaves it
		/// disabled whatever its state was before.
		/// </summary>
		static Bounds BoundsOf(GameObject go)
		{
			BoxCollider bc = go.GetComponent<BoxCollider>();
			bc.enabled = true;
			Bounds b = bc.bounds;
			bc.enabled = false;
			return b;
		}

		[Fact]
		public void MapEnginePlacesWithoutOverlapPoolsAndPlacesThePhaseBlockClear()
		{
			Boot();
			MapEngine engine = MapEngine.Instance;
			// Places 150 blocks and then a reserved phase block. No two box bounds among the
			// blocks and decorations may intersect.
			for (int i = 0; i < 150; i++)
				engine.AddBlock(Vector3.zero);
			engine.ReservePhaseBlock();
			engine.AddBlock(Vector3.zero);
			List<GameObject> blocks = (List<GameObject>)Field(engine, "blocks");
			List<GameObject> placed = blocks.Concat((List<GameObject>)Field(engine, "decos")).ToList();
			for (int i = 0; i < placed.Count; i++)
				for (int j = i + 1; j < placed.Count; j++)
					Assert.False(BoundsOf(placed[i]).Intersects(BoundsOf(placed[j])), placed[i].name + " overlaps " + placed[j].name);
			// Exactly one block is named stage. Its PhaseChangeDummy collider must be on, and
			// every other block's mesh collider must be tagged Exploder.
			GameObject phase = blocks.Single(b => b.name.StartsWith("stage"));
			Assert.True(Util.FindChild(phase.transform, "PhaseChangeDummy").GetComponent<BoxCollider>().enabled);
			Assert.All(blocks.Where(b => b != phase), b => Assert.Equal("Exploder", b.GetComponentInChildren<MeshCollider>().tag));

			// With the dummy at y = -1000, every block is far above it, so one step removes them
			// all: no BlockInfo remains and the phase block is inactive.
			Main.dummyChar.transform.position = new Vector3(0f, -1000f, 0f);
			EngineHost.Step();
			Assert.Empty(Object.FindObjectsOfType<BlockInfo>());
			Assert.False(phase.activeSelf);
			List<GameObject>[] pools = (List<GameObject>[])Field(engine, "blockPool");
			// The first object in the first non-empty pool must carry that pool's index as
			// blockIndex. PopFromPool must return that same object, active again.
			int pool = Enumerable.Range(0, pools.Length).First(i => pools[i].Count > 0);
			GameObject pooled = pools[pool][0];
			Assert.Equal(pool, pooled.GetComponent<BlockInfo>().blockIndex);
			Assert.Same(pooled, engine.PopFromPool(pool));
			Assert.True(pooled.activeSelf);
		}

		[Fact]
		public void ColourThemesCycleInOrderAndReset()
		{
			Boot();
			MapColorMgr colours = MapColorMgr.Instance;
			// Each call moves to the next theme, and the theme reached at step i is i mod
			// COLOR_MAX, so step COLOR_MAX wraps back to 0. The camera background follows the fog
			// colour every time.
			for (int i = 1; i <= (int)MapColorMgr.ColorTable.COLOR_MAX; i++)
			{
				colours.IncreaseColorLevel();
				Assert.Equal((MapColorMgr.ColorTable)(i % (int)MapColorMgr.ColorTable.COLOR_MAX), colours.CurColor);
				Assert.Equal(colours.CurFogColor, Singleton<Polo.Camera>.Instance.Main.backgroundColor);
			}
			colours.IncreaseColorLevel();
			colours.ResetColorLevel();
			Assert.Equal(MapColorMgr.ColorTable.GREEN, colours.CurColor);
			Assert.Equal(Util.ToColor(150, 195, 150, 255), RenderSettings.fogColor);
		}

		[Fact]
		public void CharacterListShowsOneButtonByRouteAndOwnership()
		{
			Boot();
			Run("press GameMain.OnButtonCharacter");
			Run("frames 70");
			UIChar ui = Main.uiChar;
			GDECharData[] all = Data.GetCharInfo();
			// For each character exactly one button shows: play if owned, buy if unowned with a
			// PAY route, lock otherwise. The sliders show the character's speed and dash time.
			for (int i = 0; i < 27; i++)
			{
				GDECharData c = all[i];
				ui.SetCurrentPos((CharKey)i);
				ui.CheckButtonState();
				Assert.Equal(c.isKeep, ui.btPlay.gameObject.activeSelf);
				Assert.Equal(!c.isKeep && c.route.Contains("PAY"), ui.btBuy.gameObject.activeSelf);
				Assert.Equal(!c.isKeep && !c.route.Contains("PAY"), ui.btLock.gameObject.activeSelf);
				if (ui.btBuy.gameObject.activeSelf)
					Assert.Equal("$ " + c.price, ui.txtBuyButton.text);
				Assert.Equal(c.speed, ui.sliderSpeed.value);
				Assert.Equal(c.dashTime, ui.sliderDash.value);
			}
			Assert.True(all[0].isKeep);
		}

		[Fact]
		public void GiftDrawTakesGiftCharactersWeightedSeventyToAHundred()
		{
			Boot();
			Dictionary<CharKey, int> counts = new Dictionary<CharKey, int>();
			for (int i = 0; i < 4000; i++)
			{
				// Makes 4000 draws through the private GetRandomKey. Each key drawn must have a
				// GIFT route, and paid gift characters must average 0.55 to 0.85 times the draws
				// of free ones.
				CharKey key = (CharKey)Call(Main.uiRandomBox, "GetRandomKey");
				counts[key] = counts.TryGetValue(key, out int n) ? n + 1 : 1;
			}
			GDECharData[] gifts = Data.GetCharInfo().Where(c => c.route.Contains("GIFT")).ToArray();
			Assert.All(counts.Keys, k => Assert.Contains("GIFT", Data.GetCharInfo(k).route));
			double paid = gifts.Where(c => c.route.Contains("PAY")).Average(c => counts[c.key.ToEnum<CharKey>()]);
			double free = gifts.Where(c => !c.route.Contains("PAY")).Average(c => counts[c.key.ToEnum<CharKey>()]);
			Assert.InRange(paid / free, 0.55, 0.85);
		}

		[Fact]
		public void PurchaseFailuresAnswerByResponseCode()
		{
			Boot();
			IAPManager iap = Singleton<IAPManager>.Instance;
			Main.uiLoading.ShowLoading(iap);
			// Code 7 hides the spinner shown for iap and opens a Tag_Restore dialog. After the
			// negative press clears it, -1005 opens nothing, and code 3 opens a Notice with the
			// failure text and an empty tag.
			Call(iap, "purchaseFailedEvent", "owned", 7);
			Assert.False(Main.uiLoading.IsLoading());
			Assert.Equal("Tag_Restore", AndroidDialogAndToastBinding.OpenDialog.Tag);
			Assert.Equal("You already own this item.", AndroidDialogAndToastBinding.OpenDialog.Message);
			AndroidDialogAndToastBinding.PressNegative();
			Call(iap, "purchaseFailedEvent", "cancelled", -1005);
			Assert.Null(AndroidDialogAndToastBinding.OpenDialog);
			Call(iap, "purchaseFailedEvent", "no billing", 3);
			Assert.Equal("Notice", AndroidDialogAndToastBinding.OpenDialog.Title);
			Assert.Equal("no billing", AndroidDialogAndToastBinding.OpenDialog.Message);
			Assert.Equal("", AndroidDialogAndToastBinding.OpenDialog.Tag);
		}
	}
}
