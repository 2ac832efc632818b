/*
 * Builds the level map by hand whenever the menu scene loads, and checks how LevelManagement,
 * MapLevel markers, the Book and the camera respond to axis taps, key presses and button clicks.
 * Tests set PlayerPrefs, then Open loads the menu, and a sceneLoaded handler calls Build to lay
 * out a camera bounded at x 0 and 20, the Book with its page Text, the trader, a row of markers
 * and the manager. Results are read from the manager and markers, the GUI calls recorded in
 * EngineHost.Gui, PlayerPrefs and Steam_Events. Open sets markers before the load because Build
 * reads it inside the handler.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>The level map "menu": LevelManagement, MapLevel, Book and the map camera.</summary>
public class MapTests : Scene
{
	/// <summary>
	/// Number of level markers Build creates. Open overwrites it before each load.
	/// </summary>
	int markers = 3;
	/// <summary>
	/// The menu strings, captured after each load for building expected panel text.
	/// </summary>
	string[] map;

	public MapTests()
	{
		// Levels 1 to 21 start unlocked, so a test only has to lock what it needs.
		for (int i = 1; i < 22; i++)
		{
			PlayerPrefs.SetInt("unlocked" + i, 1);
		}
		// Runs Build on every load of "menu", so each Open gets a fresh map. Loading a level adds
		// nothing.
		SceneManager.sceneLoaded += delegate(UnityEngine.SceneManagement.Scene s, LoadSceneMode m)
		{
			if (s.name == "menu")
			{
				Build();
			}
		};
	}

	static Texture2D Tex(string name)
	{
		return new Texture2D(1, 1) { name = name };
	}

	static Texture2D[] Texes(string prefix, int count, int first = 0)
	{
		return Enumerable.Range(first, count).Select(i => Tex(prefix + i)).ToArray();
	}

	/// <summary>The map: camera with PlayerCamera (halves at x 0 and 20), the Book, the trader,
	/// markers "1".."n" along the bottom and LevelManagement on "manager".</summary>
	void Build()
	{
		EngineHost.Build(delegate
		{
			GUISkin skin = Skin();
			GameObject cam = MainCamera();
			// Starts fully masked. Open waits 1.1 s before the tests act.
			cam.GetComponent<ScreenTransitionImageEffect>().maskValue = 1f;
			PlayerCamera chuk = Add<PlayerCamera>(cam);
			chuk.skin = skin;
			chuk.minX = 0f;
			chuk.maxX = 20f;
			GameObject book = EngineHost.UiObject("Book");
			Add<Book>(book);
			GameObject page = EngineHost.UiObject("page");
			page.transform.SetParent(book.transform);
			Add<Text>(page);
			GameObject trader = Make("trader", typeof(SpriteRenderer), typeof(Animator));
			Make("traderBack", typeof(SpriteRenderer));
			GameObject[] levels = new GameObject[markers];
			for (int i = 0; i < markers; i++)
			{
				// Markers are named "1" to "n", which Marker finds by name. They sit 0.8 apart, so
				// marker 11 is at x 8.
				GameObject m = Make(Convert.ToString(i + 1), typeof(Animator), typeof(BoxCollider2D));
				m.transform.position = new Vector3(0.8f * i, -4.6f, 0f);
				m.GetComponent<BoxCollider2D>().size = new Vector2(0.5f, 0.5f);
				MapLevel level = Add<MapLevel>(m);
				level.number = m.name;
				level.levelName = "lvl" + m.name;
				level.hardName = "lvlhard" + m.name;
				// These targets appear in the panel as "7/7", "/ 2:30", "1/2" and, in hard mode,
				// "0/9". timeCheck 150 s is 2:30 and timeCheck2 120 s is 2:00.
				level.coins = 7;
				level.hardCoins = 9;
				level.gems = 2;
				level.gemsHard = 3;
				level.time = "2:30";
				level.hardTime = "2:00";
				level.timeCheck = 150f;
				level.timeCheck2 = 120f;
				level.skin = skin;
				level.ok = Tex("ok");
				levels[i] = m;
			}
			LevelManagement lm = Add<LevelManagement>(new GameObject("manager"));
			lm.skin = skin;
			lm.levels = levels;
			lm.trader = trader;
			lm.rcc = (RectTransform)book.transform;
			lm.cover = (RectTransform)EngineHost.UiObject("cover").transform;
			lm.coin = Tex("coin");
			lm.lefa = Tex("left");
			lm.righta = Tex("right");
			// Texture names double as button text: w0 to w3, i0 to i7, c0 to c6, and m1 to m4
			// (starting at 1). Tests click them, e.g. "m2".
			lm.weapon = Texes("w", 4);
			lm.item = Texes("i", 8);
			lm.cons = Texes("c", 7);
			lm.mut = Texes("m", 4, 1);
			lm.weaponDesc = new string[4];
			lm.itemDesc = new string[8];
			lm.consDesc = new string[7];
			lm.mutDesc = new string[4];
			lm.icons = Texes("s", 2);
			lm.description = new string[2];
			// Shop entries by index: button s0 buys weaponAv1 for 50 and s1 buys itemAv2 for 80.
			lm.id = new string[] { "weaponAv1", "itemAv2" };
			lm.cost = new int[] { 50, 80 };
			lm.gossips = new string[5];
		});
	}

	void Open(int count = 3)
	{
		markers = count;
		EngineHost.LoadScene("menu");
		EngineHost.Run(1.1f);
		map = Localization.menu;
	}

	/// <summary>
	/// Sets the axis for one frame and then clears it, so the input counts as a single step, then
	/// allows 0.3 s to settle.
	/// </summary>
	static void Tap(string axis, float value)
	{
		EngineHost.SetAxis(axis, value);
		EngineHost.Frame();
		EngineHost.SetAxis(axis, 0f);
		EngineHost.Run(0.3f);
	}

	static void Click(string text)
	{
		Assert.True(EngineHost.ClickButton(text), "no button " + text);
		EngineHost.Run(0.3f);
	}

	static LevelManagement Manager
	{
		get { return GameObject.Find("manager").GetComponent<LevelManagement>(); }
	}

	static MapLevel Marker(int number)
	{
		return GameObject.Find(Convert.ToString(number)).GetComponent<MapLevel>();
	}

	/// <summary>
	/// The y positions of the "ok" tick textures drawn this frame. Tests expect 92 for the coin row
	/// and 132 for the time row.
	/// </summary>
	static float[] Ticks()
	{
		return EngineHost.Gui.Where(c => c.kind == "Texture" && c.text == "ok").Select(c => c.rect.y).ToArray();
	}

	// The cursor skips a locked marker and reaches the last one.
	[Fact]
	public void RightFromTheFirstMarkerSkipsALockedOneAndStopsAtBothEnds()
	{
		// With level 2 locked, marker "2" is gone. One step right goes from index 0 to index 2,
		// and that marker's k flag moves with it. Both ends stop the cursor.
		PlayerPrefs.SetInt("unlocked2", 0);
		Open();
		Assert.Null(GameObject.Find("2"));
		Tap("MenuHor", 1f);
		Assert.Equal(2, Manager.curLevel);
		Assert.True(Marker(3).k);
		Assert.False(Marker(1).k);
		Tap("MenuHor", 1f);
		Assert.Equal(2, Manager.curLevel);
		Tap("MenuHor", -1f);
		Assert.Equal(0, Manager.curLevel);
		Tap("MenuHor", -1f);
		Assert.Equal(0, Manager.curLevel);
	}

	// A panel opened with Jump shows the best time as minutes and seconds.
	[Fact]
	public void JumpOpensThePanelWithTheSavedCoinsTimeAndGems()
	{
		PlayerPrefs.SetInt("lvl1coins", 7);
		// 135.4 s is shown as 2:15.4, under the 2:30 target, so it gets a tick. Coins of 7/7 also
		// get one, while gems of 1/2 do not.
		PlayerPrefs.SetFloat("lvl1time", 135.4f);
		PlayerPrefs.SetInt("lvl1gems", 1);
		Open();
		Assert.False(Shows(Localization.levels[0]));
		Tap("Jump", 1f);
		Assert.True(Shows(Localization.levels[0]));
		Assert.True(Shows(map[0] + "7/7"));
		Assert.True(Shows(map[1] + "2:15.4 / 2:30"));
		Assert.True(Shows(map[3] + "1/2"));
		// Ticks for the exact coin count and the time under target; none for the gems.
		Assert.Equal(new float[] { 92f, 132f }, Ticks());
		Assert.True(Shows(map[7]));
	}

	// Start after the fade; hard mode once "hardon" is set.
	[Fact]
	public void PlayFadesOutThenLoadsTheLevelOrItsHardModeOnceUnlocked()
	{
		Open();
		ScreenTransitionImageEffect fade = Camera.main.GetComponent<ScreenTransitionImageEffect>();
		// A vertical tap keeps curMenu at 0. After 1.2 s of Jump the fade is complete but the
		// scene is still the menu. Then lvl1 loads and curLevel is saved as 1.
		Tap("MenuVert", 1f);
		Assert.Equal(0, Manager.curMenu);
		EngineHost.SetAxis("Jump", 1f);
		EngineHost.Run(1.2f);
		Assert.Equal("menu", EngineHost.Scene);
		Assert.Equal(1f, fade.maskValue, 1);
		EngineHost.RunUntil(() => EngineHost.Scene != "menu", 1f);
		EngineHost.SetAxis("Jump", 0f);
		Assert.Equal("lvl1", EngineHost.Scene);
		Assert.Equal(1, PlayerPrefs.GetInt("curLevel"));

		// Once lvl1hardon is set, the panel shows the hard coin target 0/9 and no map[7]. Moving
		// down and pressing Jump loads lvlhard1.
		PlayerPrefs.SetInt("lvl1hardon", 1);
		Open();
		Tap("Jump", 1f);
		Assert.True(Shows(map[0] + "0/9"));
		Assert.False(Shows(map[7]));
		Tap("MenuVert", 1f);
		EngineHost.SetAxis("Jump", 1f);
		EngineHost.Run(1.5f);
		Assert.Equal("lvlhard1", EngineHost.Scene);
	}

	[Fact]
	public void BackFromALevelJumpStartsThatLevelAgain()
	{
		// The saved curLevel 3 selects marker 3 on entry, and Jump starts lvl3 even though its
		// hard mode is unlocked.
		PlayerPrefs.SetInt("curLevel", 3);
		PlayerPrefs.SetInt("lvl3hardon", 1);
		Open();
		EngineHost.SetAxis("Jump", 1f);
		EngineHost.RunUntil(() => EngineHost.Scene != "menu", 2f);
		Assert.Equal("lvl3", EngineHost.Scene);
	}

	[Fact]
	public void MarkersFromTheEleventhAreOnTheRightHalfOfTheMap()
	{
		// curLevel 11 opens at index 10, which sits on the right half with the camera at x 20.
		// Index 9 moves the camera to x 0.
		PlayerPrefs.SetInt("curLevel", 11);
		Open(11);
		Assert.Equal(10, Manager.curLevel);
		Assert.Equal(20f, Camera.main.transform.position.x);
		Tap("MenuHor", -1f);
		Assert.Equal(0f, Camera.main.transform.position.x);
		Tap("MenuHor", 1f);
		Assert.Equal(20f, Camera.main.transform.position.x);
	}

	[Fact]
	public void ClickingAMarkerHidesThePanelShownBefore()
	{
		Open();
		EngineHost.Click(Camera.main.WorldToScreenPoint(Marker(1).transform.position));
		EngineHost.Frame();
		EngineHost.Click(Camera.main.WorldToScreenPoint(Marker(3).transform.position));
		EngineHost.Frame();
		Assert.False(Marker(1).show);
		Assert.True(Marker(3).show);
		Assert.True(Shows(Localization.levels[2]));
	}

	[Fact]
	public void TicksNeedTheExactCoinCountAndASurvivalTimeAtOrOverTarget()
	{
		PlayerPrefs.SetInt("lvl1coins", 8);
		PlayerPrefs.SetFloat("lvl1time", 150f);
		Open();
		// 8 coins is not exactly 7, so there is no coin tick. A survival time of 150 meets
		// timeCheck 150, so the time row gets a tick at 132.
		Marker(1).survival = true;
		Tap("Jump", 1f);
		Assert.Equal(new float[] { 132f }, Ticks());
	}

	[Fact]
	public void ThePauseMenuHoldsTheMapCursor()
	{
		Open();
		EngineHost.Press(KeyCode.Escape);
		EngineHost.Frame();
		// While paused, a horizontal tap leaves curLevel at 0.
		Tap("MenuHor", 1f);
		Assert.True(Shows(GameData.text[1]));
		Assert.Equal(0, Manager.curLevel);
	}

	[Fact]
	public void TheInventoryOffersOwnedThingsAndSavesTheChoice()
	{
		PlayerPrefs.SetInt("weaponAv2", 1);
		PlayerPrefs.SetInt("itemAv3", 1);
		PlayerPrefs.SetInt("consAv1", 1);
		PlayerPrefs.SetInt("mut2", 1);
		Open();
		Tap("Item", 1f);
		string[] offered = EngineHost.Gui.Where(c => c.kind == "Button" && c.tooltip != null).Select(c => c.text).ToArray();
		// Index 0 of each kind is always offered, next to the owned ones. Clicking m2 a second
		// time sets mutator back to 0.
		Assert.Equal(new[] { "w0", "w2", "i0", "i3", "c0", "c1", "m2" }, offered);
		Click("w2");
		Click("i3");
		Click("c1");
		Click("m2");
		Assert.Equal(2, PlayerPrefs.GetInt("weapon"));
		Assert.Equal(3, PlayerPrefs.GetInt("item"));
		Assert.Equal(1, PlayerPrefs.GetInt("cons"));
		Assert.Equal(2, PlayerPrefs.GetInt("mutator"));
		Click("m2");
		Assert.Equal(0, PlayerPrefs.GetInt("mutator"));
	}

	[Fact]
	public void TheInventoryCursorCountsOnlyOwnedRowsAndWraps()
	{
		PlayerPrefs.SetInt("itemAv2", 1);
		PlayerPrefs.SetInt("itemAv5", 1);
		Open();
		Tap("Item", 1f);
		Tap("MenuHor", 1f);
		// Owned items are i0, i2 and i5. The -1 tap from the first row wraps to i5, and Jump saves
		// it.
		Tap("MenuVert", -1f);
		Assert.True(Shows(Manager.itemDesc[5]));
		Tap("Jump", 1f);
		Assert.Equal(5, PlayerPrefs.GetInt("item"));
	}

	[Fact]
	public void TheShopSellsForCoinsAndRefusesWhenTheyAreShort()
	{
		PlayerPrefs.SetInt("coins", 100);
		Open();
		Tap("Attack", 1f);
		// With 100 coins, s0 (cost 50) leaves 50 and disappears. s1 costs 80, more than the 50
		// left, so the purchase is refused.
		Click("s0");
		Assert.Equal(50, PlayerPrefs.GetInt("coins"));
		Assert.Equal(1, PlayerPrefs.GetInt("weaponAv1"));
		Assert.False(Shows("s0"));
		Click("s1");
		Assert.Equal(50, PlayerPrefs.GetInt("coins"));
		Assert.Equal(0, PlayerPrefs.GetInt("itemAv2"));
	}

	[Fact]
	public void BackInTheShopFromTheInventoryMidPhraseTheNewPhraseIsTypedWhole()
	{
		Open();
		Tap("Attack", 1f);
		Tap("Item", 1f);
		// Coming back to the shop from the inventory, a gossip line is shown in full within 3 s.
		Tap("Attack", 1f);
		EngineHost.Run(3f);
		Assert.Contains(EngineHost.Gui, c => c.kind == "Box" && Manager.gossips.Contains(c.text));
	}

	[Fact]
	public void BuyingTheLastItemUnlocksTheItemsAchievement()
	{
		for (int i = 1; i < 8; i++)
		{
			PlayerPrefs.SetInt("weaponAv" + i, i < 4 ? 1 : 0);
			PlayerPrefs.SetInt("itemAv" + i, 1);
			PlayerPrefs.SetInt("consAv" + i, 1);
			PlayerPrefs.SetInt("mut" + i, 1);
		}
		PlayerPrefs.SetInt("weaponAv1", 0);
		PlayerPrefs.SetInt("coins", 50);
		Open();
		// The ITEMS stat is 20 before the last weapon is bought and 21 after, which unlocks
		// ACH_ITEMS_ALL.
		Assert.Equal(20f, Steam_Events.GetStats("ITEMS"));
		Tap("Attack", 1f);
		Click("s0");
		Assert.Equal(21f, Steam_Events.GetStats("ITEMS"));
		Assert.True(Steam_Events.IsUnlocked("ACH_ITEMS_ALL"));
	}

	[Fact]
	public void GemsFillTheBarInStepsOf15AndEachRewardComesOnce()
	{
		PlayerPrefs.SetInt("gems", 20);
		Open();
		Tap("Attack", 1f);
		// 20 gems fill 15 of the bar and pay bonusHp1, leaving 5. The second click adds those 5
		// for a total of 20 with no second reward message.
		Click(map[19]);
		Assert.Equal(15, PlayerPrefs.GetInt("gemProgress"));
		Assert.Equal(5, PlayerPrefs.GetInt("gems"));
		Assert.Equal(1, PlayerPrefs.GetInt("bonusHp1"));
		EngineHost.Run(2f);
		Assert.True(Shows(map[18] + map[12]));
		Click(map[19]);
		Assert.Equal(20, PlayerPrefs.GetInt("gemProgress"));
		Assert.Equal(0, PlayerPrefs.GetInt("gems"));
		EngineHost.Run(2f);
		Assert.True(Shows(map[18]));
		Assert.Equal(20, Manager.gemCount);
	}

	[Fact]
	public void TheDiaryOpensFoundPagesAndCountsDownTheUnreadOnes()
	{
		for (int i = 1; i < 4; i++)
		{
			// Three unread pages. Opening the diary with Dash and paging right counts them down to
			// 0. At the last page page4 is saved as 1, and no custom16 style is drawn.
			PlayerPrefs.SetInt("pageUn" + i, 1);
		}
		PlayerPrefs.SetInt("page1", 1);
		PlayerPrefs.SetInt("lvl1book", 1);
		Open();
		string[] diary = Localization.GetTextData("diary");
		Text page = GameObject.Find("page").GetComponent<Text>();
		Assert.True(Shows("3"));
		Tap("Dash", 1f);
		Assert.Equal(diary[0], page.text);
		Tap("MenuHor", 1f);
		Assert.Equal(diary[1], page.text);
		Assert.True(Shows("2"));
		Tap("MenuHor", 1f);
		Tap("MenuHor", 1f);
		Tap("MenuHor", 1f);
		Assert.Equal(diary[3], page.text);
		Assert.Equal(0, GameObject.Find("Book").GetComponent<Book>().unreadPagesCount);
		Assert.Equal(1, PlayerPrefs.GetInt("page4"));
		Assert.DoesNotContain(EngineHost.Gui, c => c.style != null && c.style.name == "custom16");
	}

	[Fact]
	public void TheMapUnlocksItsAchievementsAndSetsTheStats()
	{
		// 19 levels in both normal and hard mode give 38 for LEVELS and 38 for SPEEDS. achCoins
		// 120 passes 100 but not 500, and achGems 15 passes 15 but not 50.
		for (int i = 1; i < 20; i++)
		{
			foreach (string key in new[] { "comp", "speed" })
			{
				PlayerPrefs.SetInt("lvl" + i + key, 1);
				PlayerPrefs.SetInt("lvlhard" + i + key, 1);
			}
		}
		PlayerPrefs.SetInt("achCoins", 120);
		PlayerPrefs.SetInt("achGems", 15);
		Open();
		Assert.Equal(38f, Steam_Events.GetStats("LEVELS"));
		Assert.Equal(38f, Steam_Events.GetStats("SPEEDS"));
		Assert.Equal(1f, Steam_Events.GetStats("ITEMS"));
		foreach (string id in new[] { "ACH_LEVELS_ALL", "ACH_LEVELS_SPEED", "ACH_COINS_100", "ACH_GEMS_15" })
		{
			Assert.True(Steam_Events.IsUnlocked(id), id);
		}
		Assert.False(Steam_Events.IsUnlocked("ACH_COINS_500"));
		Assert.False(Steam_Events.IsUnlocked("ACH_GEMS_50"));
		Assert.False(Steam_Events.IsUnlocked("ACH_ITEMS_ALL"));
		// The unlock message map[11] shows on entry and is gone after 2.5 s.
		Assert.True(Shows(map[11]));
		EngineHost.Run(2.5f);
		Assert.False(Shows(map[11]));
	}

	[Fact]
	public void ASecondVisitRepeatsNoUnlockAndLowersNoStat()
	{
		PlayerPrefs.SetInt("achCoins", 120);
		PlayerPrefs.SetInt("lvl1comp", 1);
		Open();
		Assert.True(Shows(map[11]));
		// Here only lvl1comp is set, which is below the 30 written by hand. On the second visit
		// LEVELS stays at 30 and no unlock message repeats.
		Steam_Events.SetStats("LEVELS", 30f, false);
		Open();
		Assert.False(Shows(map[11]));
		Assert.Equal(30f, Steam_Events.GetStats("LEVELS"));
	}
}
