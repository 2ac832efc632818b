/*
 * Drives a level scene through EngineHost with held and pressed keys, and checks movement, the
 * camera, combat, pickups, deaths and the exit by asserting on components, PlayerPrefs and
 * Steam_Events. Each test calls Play, which loads a level and, inside the load callback, builds a
 * camera, a floor, the hero at (0, 0.5) and an exit at exitX, then runs an optional hook before
 * 0.1 s of simulation. Play reassigns hero, cam and exit, so a test that plays twice sees only the
 * second level's objects. Tests set PlayerPrefs such as item, weapon, cons and mutator before
 * Play, and the level loaded afterwards behaves accordingly.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>A level's core: the hero (PlatformerController, GroundCheck), PlayerCamera, MeleeAttack,
/// Consumables, HitPoints, Coin and Interface, and the exit (GameLogic).</summary>
public class LevelTests : Scene
{
	GameObject hero;
	PlayerCamera cam;
	GameLogic exit;
	/// <summary>
	/// Counts sceneLoaded events. The initial Play counts as 1, so the death and restart tests
	/// expect 2 once the level has reloaded.
	/// </summary>
	int loads;

	public LevelTests()
	{
		// xUnit creates a new instance for each test, so loads starts at zero in each test.
		UnityEngine.SceneManagement.SceneManager.sceneLoaded += delegate { loads++; };
	}

	/// <summary>
	/// exitX places the exit. Tests that walk into it pass 4, and 0 puts it at the hero's starting
	/// x. The hook runs after the hero and exit exist, so it can wire enemies to exit, as the boss
	/// test does.
	/// </summary>
	void Play(Action more = null, float exitX = 30f, string lvl = "lvl4")
	{
		Level.Load(lvl, delegate
		{
			cam = Level.Camera();
			Level.Floor();
			hero = Level.Player(new Vector3(0f, 0.5f, 0f));
			exit = Level.Pointer(lvl, new Vector3(exitX, 1f, 0f));
			// The exit test expects lvl7book to become 1, which matches this page number.
			exit.pageNum = 7;
			if (more != null)
			{
				more();
			}
		});
		EngineHost.Run(0.1f);
	}

	/// <summary>
	/// Looked up on every access, so after Play replaces hero it reads the new hero.
	/// </summary>
	Rigidbody2D Body
	{
		get { return hero.GetComponent<Rigidbody2D>(); }
	}

	HitPoints Hp
	{
		get { return hero.GetComponent<HitPoints>(); }
	}

	Consumables Cons
	{
		get { return hero.GetComponent<Consumables>(); }
	}

	/// <summary>
	/// Builds a trigger pickup at height 0.5, the hero's height, so walking right along x touches
	/// it. The coin test expects the "coin" tag to raise Hp.coins and the "gem" tag to raise
	/// Hp.gem.
	/// </summary>
	static GameObject Pickup(string name, string tag, float x)
	{
		GameObject c = new GameObject(name);
		c.tag = tag;
		c.transform.position = new Vector3(x, 0.5f, 0f);
		c.AddComponent<SpriteRenderer>();
		c.AddComponent<BoxCollider2D>().isTrigger = true;
		c.AddComponent<Coin>().sound = Level.Clip;
		return c;
	}

	/// <summary>
	/// GameObject.Find returns one object per call, so each match is renamed to drop it from the
	/// next search. For example, three "chestDeath(Clone)" objects give three finds, then null. The
	/// renaming is permanent, so counting the same name a second time returns 0.
	/// </summary>
	static int Count(string name)
	{
		int n = 0;
		for (GameObject go; (go = GameObject.Find(name)) != null; n++)
		{
			go.name = "counted";
		}
		return n;
	}

	/// <summary>
	/// Releases the key at the end, so no key stays held into the next step.
	/// </summary>
	void Walk(KeyCode key, float seconds)
	{
		EngineHost.Hold(key);
		EngineHost.Run(seconds);
		EngineHost.Release(key);
	}

	[Fact]
	public void TheHeroWalksRunsAndTheCameraFollowsWithinItsBounds()
	{
		// One step sound is enough for the controller to start.
		Play(delegate { hero.GetComponent<PlatformerController>().steps = new[] { Level.Clip }; });
		// Caps the camera at x 2 and y 0. The hero later passes x 4 while the camera x stays at 2,
		// and the starting camera y of 0.5 is the hero's height, which lies above the cap.
		cam.maxX = 2f;
		cam.minY = 0f;
		EngineHost.Hold(KeyCode.D);
		EngineHost.Run(0.2f);
		// Walking speed is 4. Holding LeftShift doubles it to 8.
		Assert.Equal(4f, Body.velocity.x, 3);
		EngineHost.Hold(KeyCode.LeftShift);
		EngineHost.Run(0.2f);
		Assert.Equal(8f, Body.velocity.x, 3);
		// alwaysRun inverts shift: with shift held the speed is 4, and once shift is released it
		// is 8.
		PlayerPrefs.SetInt("alwaysRun", 1);
		EngineHost.Run(0.1f);
		Assert.Equal(4f, Body.velocity.x, 3);
		EngineHost.Release(KeyCode.LeftShift);
		EngineHost.Run(0.5f);
		Assert.Equal(8f, Body.velocity.x, 3);
		EngineHost.Release(KeyCode.D);
		EngineHost.Run(0.1f);
		Assert.True(hero.transform.position.x > 4f);
		Assert.Equal(2f, cam.transform.position.x, 3);
		Assert.Equal(0.5f, cam.transform.position.y, 1);

		// Holding W for 2 s builds lookModifier up to about 3.5, and the camera y tracks the hero
		// y plus that value. After the release, 0.5 s brings the modifier back to 0.
		Walk(KeyCode.W, 2f);
		Assert.Equal(3.5f, cam.lookModifier, 1);
		Assert.Equal(hero.transform.position.y + cam.lookModifier, cam.transform.position.y, 3);
		EngineHost.Run(0.5f);
		Assert.Equal(0f, cam.lookModifier);
		// Looking down drives the modifier below -1.5, but minY still holds the camera at y 0.
		Walk(KeyCode.S, 1f);
		Assert.True(cam.lookModifier < -1.5f);
		Assert.Equal(0f, cam.transform.position.y, 3);
	}

	/// <summary>
	/// Holds jump for hold seconds, then samples 150 frames to find the peak y. Subtracting the 0.5
	/// start height gives the rise. A tap of 0.02 s is expected to rise 0.2 to 1.5, and a hold of
	/// 0.3 s to rise 5 to 9. The second call assumes the first jump has landed within its 150
	/// frames.
	/// </summary>
	float JumpHeight(float hold)
	{
		float top = hero.transform.position.y;
		EngineHost.Hold(KeyCode.K);
		EngineHost.Run(hold);
		EngineHost.Release(KeyCode.K);
		for (int i = 0; i < 150; i++)
		{
			EngineHost.Frame();
			top = Math.Max(top, hero.transform.position.y);
		}
		return top - 0.5f;
	}

	[Fact]
	public void AHeldJumpGoesHigherAndItem3GivesOneDoubleJump()
	{
		Play();
		float low = JumpHeight(0.02f), high = JumpHeight(0.3f);
		Assert.InRange(low, 0.2f, 1.5f);
		Assert.InRange(high, 5f, 9f);

		// With item 3, a press in the air sets the vertical speed to exactly 12 and shows the
		// fire1 sprite. A third press 0.1 s later must not relaunch, so the speed is already below
		// 11.
		PlayerPrefs.SetInt("item", 3);
		Play();
		// Runs twice, with a 3 s landing in between, to check that the double jump comes back
		// after landing.
		for (int landing = 0; landing < 2; landing++)
		{
			EngineHost.Hold(KeyCode.K);
			EngineHost.Run(0.1f);
			EngineHost.Release(KeyCode.K);
			EngineHost.Run(0.2f);
			EngineHost.Press(KeyCode.K);
			EngineHost.Frame();
			Assert.Equal(12f, Body.velocity.y);
			Assert.True(GameObject.Find("fire1").GetComponent<SpriteRenderer>().enabled);
			EngineHost.Run(0.1f);
			EngineHost.Press(KeyCode.K);
			EngineHost.Frame();
			Assert.True(Body.velocity.y < 11f);
			EngineHost.Run(3f);
		}
	}

	[Fact]
	public void RunningDownRollsAndItem5GlidesAFallCappedAtMaxSpeed()
	{
		Play();
		EngineHost.Hold(KeyCode.D);
		EngineHost.Hold(KeyCode.LeftShift);
		EngineHost.Run(0.3f);
		// Pressing down while running with shift starts a roll: the speed becomes 10 and action is
		// set. 0.4 s after the keys are released, the roll is over and the speed is 0.
		EngineHost.Hold(KeyCode.S);
		EngineHost.Frame();
		Assert.Equal(10f, Body.velocity.x, 3);
		Assert.True(hero.GetComponent<PlatformerController>().action);
		EngineHost.Release(KeyCode.S);
		EngineHost.Release(KeyCode.D);
		EngineHost.Release(KeyCode.LeftShift);
		EngineHost.Run(0.4f);
		Assert.False(hero.GetComponent<PlatformerController>().action);
		Assert.Equal(0f, Body.velocity.x);

		PlayerPrefs.SetInt("item", 5);
		Play();
		hero.transform.position = new Vector3(0f, 200f, 0f);
		EngineHost.Run(3f);
		Assert.InRange(Body.velocity.y, -16.3f, -15f);
		EngineHost.Hold(KeyCode.I);
		EngineHost.Run(1f);
		Assert.InRange(Body.velocity.y, -1.3f, -1f);
		Assert.Equal(0.2f, Body.gravityScale);
		Assert.True(GameObject.Find("parich").GetComponent<SpriteRenderer>().enabled);
	}

	[Fact]
	public void TheSwingHurtsAnEnemyInReachOnlyAndMutator1DoublesItAndHeals()
	{
		// With weapon 2, the attack press sets the Animator's attack value to 3.
		PlayerPrefs.SetInt("weapon", 2);
		HitPoints near = null, far = null;
		Action enemies = delegate
		{
			near = Level.Enemy("worm", new Vector3(1.2f, 0.5f, 0f), 5f);
			far = Level.Enemy("worm far", new Vector3(3f, 0.5f, 0f), 5f);
		};
		Play(enemies);
		EngineHost.Press(KeyCode.J);
		EngineHost.Frame();
		Assert.Equal(3f, hero.GetComponent<Animator>().GetFloat("attack"));
		Assert.True(hero.GetComponent<PlatformerController>().action);
		// Fires the Damage animation event by hand. The worm at x 1.2 drops from 5 to 3 HP, while
		// the one at x 3 keeps all 5.
		Level.Event(hero, "Damage", "2_1_1_0");
		Assert.Equal(3f, near.currentHP);
		Assert.Equal(5f, far.currentHP);

		// Under mutator 1 the hero is first brought to 1 HP. The same event then takes the near
		// worm from 5 to 1 and raises the hero to 2.
		PlayerPrefs.SetInt("mutator", 1);
		Play(enemies);
		Hp.TakeDamage(1f, 0f, 0);
		Assert.Equal(1f, Hp.currentHP);
		Level.Event(hero, "Damage", "2_1_1_0");
		Assert.Equal(1f, near.currentHP);
		Assert.Equal(2f, Hp.currentHP);
	}

	/// <summary>
	/// Presses L and runs a frame, optionally fires the event that releases the consumable, and
	/// then always fires ConsAnimationRefresh before another frame.
	/// </summary>
	void Special(string animationEvent = null, object argument = null)
	{
		EngineHost.Press(KeyCode.L);
		EngineHost.Frame();
		if (animationEvent != null)
		{
			Level.Event(hero, animationEvent, argument);
		}
		Level.Event(hero, "ConsAnimationRefresh");
		EngineHost.Frame();
	}

	[Fact]
	public void ThrowsSpendChargesAndTheBananaComesBack()
	{
		// Three specials bring cons 3 from 3 charges to 0. The HUD shows the remaining count, and
		// a press at 0 leaves the special parameter at 0.
		PlayerPrefs.SetInt("cons", 3);
		Play();
		GameObject rock = Level.Prefab("rock");
		Special("SpawnCons", rock);
		Assert.Equal(2, Cons.amount);
		GameObject thrown = GameObject.Find("rock(Clone)");
		// The thrown rock leaves with x speed 8.
		Assert.Equal(8f, thrown.GetComponent<Rigidbody2D>().velocity.x);
		Assert.True(Shows("2"));
		Special();
		Special();
		Assert.Equal(0, Cons.amount);
		EngineHost.Press(KeyCode.L);
		EngineHost.Frame();
		Assert.Equal(0f, hero.GetComponent<Animator>().GetFloat("special"));

		PlayerPrefs.SetInt("cons", 6);
		Play();
		GameObject banana = Level.Prefab("bananarang", typeof(Bananarang));
		// Zero gravity and a small trigger collider for the banana prefab. After the throw the
		// count is 4, and it is back at 6 once the clone has been destroyed (waiting up to 3 s).
		banana.GetComponent<Rigidbody2D>().gravityScale = 0f;
		banana.AddComponent<BoxCollider2D>().size = new Vector2(0.3f, 0.3f);
		banana.GetComponent<BoxCollider2D>().isTrigger = true;
		Special("Banana", banana);
		Assert.Equal(4, Cons.amount);
		EngineHost.RunUntil(() => GameObject.Find("bananarang(Clone)") == null, 3f);
		Assert.Equal(6, Cons.amount);
	}

	[Fact]
	public void TheAmuletTheBlockAndTheForceShieldStopAHit()
	{
		// With cons 5, one special leaves 1 charge, the next hit is stopped at 3 HP, and
		// invulnerability has ended within 2 s.
		PlayerPrefs.SetInt("cons", 5);
		Play();
		Special();
		Assert.Equal(1, Cons.amount);
		Hp.TakeDamage(1f, 0f, 0);
		Assert.Equal(3f, Hp.currentHP);
		EngineHost.Run(2f);
		Assert.False(Hp.invul);

		PlayerPrefs.SetInt("item", 6);
		Play();
		EngineHost.Hold(KeyCode.I);
		EngineHost.Frame();
		Assert.Equal(7f, hero.GetComponent<Animator>().GetFloat("special"));
		Hp.TakeDamage(1f, 0f, 0, -1f);
		Assert.Equal(3f, Hp.currentHP);
		Assert.NotNull(GameObject.Find("shield_blink(Clone)"));
		Hp.TakeDamage(1f, 0f, 0, 1f);
		Assert.Equal(2f, Hp.currentHP);

		PlayerPrefs.SetInt("item", 0);
		// Under mutator 2, the first hit is absorbed and spawns forceShield. GameData.block is
		// false just after, and is true again 15.1 s later.
		PlayerPrefs.SetInt("mutator", 2);
		Play();
		Hp.TakeDamage(1f, 0f, 0);
		Assert.Equal(3f, Hp.currentHP);
		Assert.NotNull(GameObject.Find("forceShield(Clone)"));
		Assert.False(GameData.block);
		EngineHost.Run(15.1f);
		Assert.True(GameData.block);
	}

	[Fact]
	public void AHitTakesAPointBlinksAndGivesAShortInvulnerability()
	{
		Play();
		SpriteRenderer sprite = hero.GetComponent<SpriteRenderer>();
		// The second hit lands during invulnerability, so HP goes from 3 to 2 and not to 1.
		Hp.TakeDamage(1f, 0f, 0);
		Hp.TakeDamage(1f, 0f, 0);
		Assert.Equal(2f, Hp.currentHP);
		Assert.True(Hp.invul);
		// The sprite alpha switches between 0.5 and 1 about every 0.06 s. The blinking and
		// invulnerability have ended by about 0.62 s, with alpha back at 1.
		Assert.Equal(0.5f, sprite.color.a);
		EngineHost.Run(0.06f);
		Assert.Equal(1f, sprite.color.a);
		EngineHost.Run(0.06f);
		Assert.Equal(0.5f, sprite.color.a);
		EngineHost.Run(0.5f);
		Assert.False(Hp.invul);
		Assert.Equal(1f, sprite.color.a);
		Assert.Equal(1, AchievChecking.hip);
	}

	[Fact]
	public void TheHerosDeathCountsOnceAndReloadsTheLevelAfterTheFade()
	{
		Play();
		// The 1.1 s wait lets the opening fade reach a mask of 0 before the hero is killed with 5
		// damage.
		EngineHost.Run(1.1f);
		ScreenTransitionImageEffect mask = cam.GetComponent<ScreenTransitionImageEffect>();
		Assert.Equal(0f, mask.maskValue, 3);
		Hp.TakeDamage(5f, 0f, 0);
		EngineHost.Run(0.5f);
		Assert.Null(GameObject.Find("player"));
		Assert.Equal(0.5f, mask.maskValue, 1);
		// Reload is called directly even though the death has started the fade. The test still
		// expects one reload (loads reaches 2 only after the extra 0.2 s) and a deathcount of 1.
		cam.Reload(false);
		EngineHost.Run(0.6f);
		Assert.Equal(1f, mask.maskValue, 3);
		Assert.Equal(1, loads);
		EngineHost.Run(0.2f);
		Assert.Equal(2, loads);
		Assert.Equal("lvl4", EngineHost.Scene);
		Assert.NotNull(GameObject.Find("player"));
		Assert.Equal(1, PlayerPrefs.GetInt("deathcount"));
	}

	[Fact]
	public void AnEnemyDiesLeavingItsSpriteOrItsCoinsAndAMarkedOneUnlocksItsAchievement()
	{
		HitPoints worm = null, chest = null, lever = null, stone = null;
		Play(delegate
		{
			lever = Level.Enemy("lever", new Vector3(12f, 0.5f, 0f), 1f);
			lever.methodOnDeath = "stone";
			stone = Level.Enemy("stone", new Vector3(14f, 0.5f, 0f), 50f);
			stone.hurtSound = Level.Clip;
			// The worm carries an achievement key and the chest drops 3 coins. Killing both leaves
			// one wormDeath clone and three chestDeath clones, raises exit.achDest to 1, and
			// unlocks ACH_WORM with achievWorm saved.
			worm = Level.Enemy("worm", new Vector3(5f, 0.5f, 0f), 2f);
			worm.achiev = "achievWorm";
			chest = Level.Enemy("chest", new Vector3(8f, 0.5f, 0f), 1f);
			chest.coinsAfterDeath = 3;
		});
		worm.TakeDamage(2f, 0f, 0);
		chest.TakeDamage(1f, 0f, 0);
		EngineHost.Frame();
		Assert.True(worm == null && chest == null);
		Assert.NotNull(GameObject.Find("wormDeath(Clone)"));
		Assert.Equal(3, Count("chestDeath(Clone)"));
		Assert.Equal(1, exit.achDest);
		Assert.True(Steam_Events.IsUnlocked("ACH_WORM"));
		Assert.Equal(1, PlayerPrefs.GetInt("achievWorm"));

		// A lever's death takes the stone with it, silently.
		lever.TakeDamage(1f, 0f, 0);
		EngineHost.Frame();
		Assert.True(lever == null && stone == null);
		Assert.Null(GameObject.Find("TempAudio"));
	}

	[Fact]
	public void HitBoxSizesWithADecimalPointReadTheSameUnderACommaCulture()
	{
		// Builds a culture where "," is the decimal separator and "." the group separator. Parsing
		// "1.5" with this culture would give 15.
		System.Globalization.CultureInfo culture = (System.Globalization.CultureInfo)System.Globalization.CultureInfo.InvariantCulture.Clone();
		culture.NumberFormat.NumberDecimalSeparator = ",";
		culture.NumberFormat.NumberGroupSeparator = ".";
		System.Globalization.CultureInfo before = System.Globalization.CultureInfo.CurrentCulture;
		HitPoints near = null, far = null;
		Play(delegate
		{
			near = Level.Enemy("worm", new Vector3(1.2f, 0.5f, 0f), 5f);
			far = Level.Enemy("worm far", new Vector3(3f, 0.5f, 0f), 5f);
		});
		GameObject wave = Level.Prefab("wave", typeof(Particles));
		wave.transform.position = new Vector3(-2f, 0.5f, 0f);
		// A layer mask with only the enemy layer's bit set.
		wave.GetComponent<Particles>().layer = 1 << Level.EnemyLayer;
		wave.GetComponent<Particles>().damage = 1f;
		try
		{
			System.Globalization.CultureInfo.CurrentCulture = culture;
			// The near worm ends at 3 and the far worm at x 3 keeps 5, so both strings were read
			// with a decimal point whatever the current culture is.
			Level.Event(hero, "Damage", "2_1.5_1_0");
			Level.Event(wave, "Damage", "0_6.5_1_0");
		}
		finally
		{
			// Restored in finally, so a failing event does not leave the comma culture in place.
			System.Globalization.CultureInfo.CurrentCulture = before;
		}
		Assert.Equal(3f, near.currentHP);
		Assert.Equal(5f, far.currentHP);
	}

	void Coins()
	{
		// Two coins at x 1 and 2 and a gem at 2.5, all within a 1 s walk to the right.
		Pickup("coin (1)", "coin", 1f);
		Pickup("coin (2)", "coin", 2f);
		Pickup("gem (1)", "gem", 2.5f);
	}

	[Fact]
	public void CoinsAndGemsTouchedAreCountedAndShown()
	{
		Play(Coins);
		Assert.True(Shows("0/2") && Shows("0/1"));
		// HP is set below full to check that ordinary coins do not heal: it stays at 2.
		Hp.currentHP = 2f;
		Walk(KeyCode.D, 1f);
		EngineHost.Frame();
		Assert.Equal(2, Hp.coins);
		Assert.Equal(1, Hp.gem);
		Assert.Equal(2f, Hp.currentHP);
		// Interface.coins records picked-up coin names in the order they were taken.
		Assert.Equal(new[] { "coin (1)", "coin (2)" }, hero.GetComponent<Interface>().coins.Take(2));
		Assert.True(Shows("2/2") && Shows("1/1"));
		Assert.Null(GameObject.Find("coin (1)"));
	}

	[Fact]
	public void UnderMutator4ACoinHealsAndEightHealsOnAHardLevelEarnTheCursedCoin()
	{
		PlayerPrefs.SetInt("mutator", 4);
		// Hard level with the exit at x 4. Each of the eight coins raises HP from 2 to 3, and
		// ACH_CURSED_COIN_1 unlocks only once the exit is reached.
		Play(null, 4f, "lvl4hard");
		for (int i = 0; i < 8; i++)
		{
			Hp.currentHP = 2f;
			Pickup("coin " + i, "coin", hero.transform.position.x);
			EngineHost.Run(0.05f);
			Assert.Equal(3f, Hp.currentHP);
		}
		Assert.False(Steam_Events.IsUnlocked("ACH_CURSED_COIN_1"));
		Walk(KeyCode.D, 1.5f);
		Assert.True(Steam_Events.IsUnlocked("ACH_CURSED_COIN_1"));
	}

	[Fact]
	public void ATreasuresGemsAreRecordedAndComeOutFadedNextTime()
	{
		HitPoints chest = null;
		// A trigger chest at x 0.5 that, as a gem container, spawns a trigger gem pickup on
		// damage. The gem spawns at the hero and is collected within 0.1 s.
		Action treasure = delegate
		{
			chest = Level.Enemy("chest", new Vector3(0.5f, 0.5f, 0f), 3f);
			chest.GetComponent<BoxCollider2D>().isTrigger = true;
			Effector e = Level.Script<Effector>(chest.gameObject);
			e.gemContainer = true;
			e.damageEffect = Level.Prefab("gem", typeof(BoxCollider2D), typeof(Coin));
			e.damageEffect.tag = "gem";
			e.damageEffect.GetComponent<BoxCollider2D>().isTrigger = true;
			e.damageEffect.GetComponent<Coin>().sound = Level.Clip;
		};
		Play(treasure, 3f);
		chest.TakeDamage(1f, 0f, 0);
		EngineHost.Run(0.1f);
		Assert.Equal(1, Hp.gem);
		Walk(KeyCode.D, 1f);
		Assert.Equal(1, PlayerPrefs.GetInt("lvl4chest"));
		Assert.Equal(1, PlayerPrefs.GetInt("gems"));

		// On the second run Hp.gem already starts at 1. The first gem comes out with alpha 0.4,
		// the next one with full alpha, and the saved counts rise to 2.
		Play(treasure, 3f);
		Assert.Equal(1, Hp.gem);
		chest.TakeDamage(1f, 0f, 0);
		Assert.Equal(0.4f, GameObject.Find("gem(Clone)").GetComponent<SpriteRenderer>().color.a);
		EngineHost.Run(0.3f);
		chest.TakeDamage(1f, 0f, 0);
		Assert.Equal(1f, GameObject.Find("gem(Clone)").GetComponent<SpriteRenderer>().color.a);
		EngineHost.Run(0.1f);
		Assert.Equal(2, Hp.gem);
		Walk(KeyCode.D, 1f);
		Assert.Equal(2, PlayerPrefs.GetInt("lvl4chest"));
		Assert.Equal(2, PlayerPrefs.GetInt("gems"));
	}

	[Fact]
	public void TheExitSavesTheRunShowsThePanelAndJumpGoesToTheMap()
	{
		// 99 earlier coins plus the 2 taken here make the COINS stat 101, which unlocks
		// ACH_COINS_100.
		PlayerPrefs.SetInt("achCoins", 99);
		Play(Coins, 4f);
		Walk(KeyCode.D, 1.5f);
		// Touching the exit disables the controller. Half a second later, the run's coins, gems,
		// time, completion, unlocks and each coin's own key have been saved.
		Assert.False(hero.GetComponent<PlatformerController>().enabled);
		EngineHost.Run(0.5f);
		Assert.Equal(2, PlayerPrefs.GetInt("lvl4coins"));
		Assert.Equal(2, PlayerPrefs.GetInt("coins"));
		Assert.Equal(1, PlayerPrefs.GetInt("lvl4gems"));
		Assert.Equal(1, PlayerPrefs.GetInt("gems"));
		Assert.InRange(PlayerPrefs.GetFloat("lvl4time"), 0.9f, 1.7f);
		Assert.Equal(1, PlayerPrefs.GetInt("lvl4comp"));
		Assert.Equal(1, PlayerPrefs.GetInt("unlocked5"));
		Assert.Equal(1, PlayerPrefs.GetInt("lvl4hardon"));
		Assert.Equal(1, PlayerPrefs.GetInt("lvl7book"));
		Assert.Equal(1, PlayerPrefs.GetInt("lvl4coin (2)"));
		Assert.True(Steam_Events.IsUnlocked("ACH_COINS_100"));
		Assert.Equal(101f, Steam_Events.GetStats("COINS"));
		Assert.Equal(1f, Steam_Events.GetStats("GEMS"));
		Assert.Equal(4f, Steam_Events.GetStats("PAGES"));
		Assert.True(Shows(Localization.menu[26]));

		// Jump on the end panel loads the menu after the fade.
		EngineHost.Press(KeyCode.K);
		EngineHost.Run(1.4f);
		Assert.Equal("menu", EngineHost.Scene);
	}

	[Fact]
	public void AReplayPaysOnlyTheGainKeepsTheBestTimeAndRestartReloads()
	{
		// A best of 1 coin and a total of 10. Taking 2 coins pays only the gain of 1, so the total
		// becomes 11, and the saved time of 0.5 stays.
		PlayerPrefs.SetInt("lvl4coins", 1);
		PlayerPrefs.SetInt("coins", 10);
		PlayerPrefs.SetFloat("lvl4time", 0.5f);
		Play(delegate { Coins(); exit.time = 0.2f; }, 4f);
		Walk(KeyCode.D, 1.5f);
		Assert.Equal(11, PlayerPrefs.GetInt("coins"));
		Assert.Equal(0.5f, PlayerPrefs.GetFloat("lvl4time"));
		Assert.Equal(0, PlayerPrefs.GetInt("lvl4hardon"));
		// L on the end panel reloads the level.
		EngineHost.Press(KeyCode.L);
		EngineHost.Run(1.4f);
		Assert.Equal(2, loads);
		Assert.Equal("lvl4", EngineHost.Scene);

		// With customNext set, Jump goes to that scene instead of the menu. An exit at x 0 is
		// reached at once.
		Play(delegate { exit.customNext = "cutscene2"; }, 0f);
		EngineHost.Press(KeyCode.K);
		EngineHost.Run(1.4f);
		Assert.Equal("cutscene2", EngineHost.Scene);
	}

	[Fact]
	public void ABossLevelShowsTheExitOnlyAfterTheBossDies()
	{
		HitPoints boss = null;
		Play(delegate
		{
			// A one-HP boss. The exit sprite stays hidden and the level incomplete until the boss
			// dies. Its death shows the exit with a poof, unlocks the achievements and saves
			// lvl4comp and item7.
			boss = Level.Enemy("spider", new Vector3(8f, 0.5f, 0f), 1f);
			exit.boss = boss.gameObject;
			exit.bossFight = true;
			exit.achVar = "achievSpider";
			exit.itemUnlock = "item7";
		}, 0f);
		EngineHost.Run(0.2f);
		Assert.False(exit.GetComponent<SpriteRenderer>().enabled);
		Assert.Equal(0, PlayerPrefs.GetInt("lvl4comp"));
		boss.TakeDamage(1f, 0f, 0);
		EngineHost.Run(0.1f);
		Assert.True(exit.GetComponent<SpriteRenderer>().enabled);
		Assert.NotNull(GameObject.Find("poof(Clone)"));
		Assert.True(Steam_Events.IsUnlocked("ACH_BOSSSPIDER"));
		Assert.True(Steam_Events.IsUnlocked("ACH_DEFAULT"));
		Assert.Equal(1, PlayerPrefs.GetInt("lvl4comp"));
		Assert.Equal(1, PlayerPrefs.GetInt("item7"));
	}

	/// <summary>
	/// Plays a survival level with a coin at x 0.5 that the hero collects at the start. After
	/// seconds of play, 9 damage kills the hero so the level records its result.
	/// </summary>
	void Survive(float seconds)
	{
		Play(delegate
		{
			exit.survival = true;
			Pickup("coin (1)", "coin", 0.5f);
		});
		EngineHost.Run(seconds);
		Hp.TakeDamage(9f, 0f, 0);
		EngineHost.Run(0.1f);
	}

	[Fact]
	public void SurvivingPast55SecondsSavesTheTimeAndCoinsAndCompletesTheLevel()
	{
		// After 56 s the time, coins, completion and unlocks are saved. After 20 s only the time
		// is saved.
		Survive(56f);
		Assert.Equal(1, PlayerPrefs.GetInt("lvl4coins"));
		Assert.Equal(1, PlayerPrefs.GetInt("coins"));
		Assert.InRange(PlayerPrefs.GetFloat("lvl4time"), 56f, 56.5f);
		Assert.Equal(1, PlayerPrefs.GetInt("lvl4comp"));
		Assert.Equal(1, PlayerPrefs.GetInt("unlocked5"));
		Assert.Equal(1, PlayerPrefs.GetInt("lvl7book"));
	}

	[Fact]
	public void AShortSurvivalSavesTheTimeButDoesNotComplete()
	{
		Survive(20f);
		Assert.InRange(PlayerPrefs.GetFloat("lvl4time"), 20f, 20.5f);
		Assert.Equal(0, PlayerPrefs.GetInt("lvl4comp"));
	}

	[Fact]
	public void TheMenuKeyPausesAndResumesOrExitsToTheMap()
	{
		Play();
		EngineHost.Hold(KeyCode.D);
		// Escape sets timeScale to 0, so the hero stays put with D held. Resume restores 1, sets
		// buttonCd, and the still-held D moves the hero again.
		EngineHost.Press(KeyCode.Escape);
		EngineHost.Frame();
		Assert.Equal(0f, Time.timeScale);
		float x = hero.transform.position.x;
		EngineHost.Run(0.5f);
		Assert.Equal(x, hero.transform.position.x);
		Assert.True(EngineHost.ClickButton(GameData.text[1]));
		EngineHost.Run(0.1f);
		Assert.Equal(1f, Time.timeScale);
		Assert.True(cam.buttonCd);
		Assert.True(hero.transform.position.x > x);

		EngineHost.Press(KeyCode.Escape);
		EngineHost.Frame();
		// The second pause button returns to the menu.
		Assert.True(EngineHost.ClickButton(GameData.text[2]));
		EngineHost.Run(0.1f);
		Assert.Equal("menu", EngineHost.Scene);
	}
}
