/*
 * Runs the ride and scripted-scene scripts inside EngineHost. Each test builds a small scene
 * through Level and the Scene helpers, then drives time with Run, Frame and RunUntil and input
 * with Hold, Release, Press and SetAxis. It then asserts on positions, velocities, saved
 * PlayerPrefs and the text drawn into EngineHost.Gui. The helper above each group of tests fills
 * in the fields its script is given. The order of input calls matters: a held key stays down
 * across frames until the test releases it.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rides and the scripted scenes: the minecart, the river, a dialogue, the intro and
/// ending cutscenes and the tutorial.</summary>
public class RidesTests : Scene
{
	/// <summary>
	/// A sprite body with an Animator and gravity switched off, so it stays where it is placed
	/// unless a script moves it.
	/// </summary>
	static Rigidbody2D Body(string name)
	{
		Rigidbody2D rb = Add<Rigidbody2D>(Make(name, typeof(SpriteRenderer), typeof(Animator)));
		rb.gravityScale = 0f;
		return rb;
	}

	/// <summary>
	/// Moves go to at and gives it a trigger box of the given size. Callers that only need the side
	/// effect ignore the returned box.
	/// </summary>
	static BoxCollider2D Trigger(GameObject go, Vector3 at, Vector2 size)
	{
		go.transform.position = at;
		BoxCollider2D box = Add<BoxCollider2D>(go);
		box.isTrigger = true;
		box.size = size;
		return box;
	}


	/// <summary>
	/// A rail is a trigger strip tagged "rail", width wide and 1 unit tall, centred on at. The
	/// first test expects the cart to take on the rail's speed and angle while it is on the rail.
	/// </summary>
	static Rail Rail(Vector3 at, float width, Vector2 speed, float angle)
	{
		GameObject go = Make("rail");
		go.tag = "rail";
		Trigger(go, at, new Vector2(width, 1f));
		Rail r = Add<Rail>(go);
		r.speed = speed;
		r.angle = angle;
		return r;
	}

	/// <summary>
	/// Builds the camera, then the callback's rails, then the cart, so the rails already exist when
	/// the cart appears. The cart gets its own rider Animator and one wheels renderer stored in
	/// both sss and sss2. The 0.1 s run lets the cart pick up the first rail before the caller
	/// reads it.
	/// </summary>
	static MineCart RailCart(System.Action rails)
	{
		MineCart cart = null;
		Level.Build(() =>
		{
			Level.Camera();
			rails();
			cart = Add<MineCart>(Make("cart", typeof(SpriteRenderer), typeof(Animator), typeof(Rigidbody2D), typeof(BoxCollider2D)));
			cart.anim2 = Add<Animator>(Make("rider"));
			cart.sss = cart.sss2 = Add<SpriteRenderer>(Make("wheels"));
			cart.skin = Skin();
		});
		EngineHost.Run(0.1f);
		return cart;
	}

	[Fact]
	public void TheCartRidesRailsAtTheirSpeedAndTiltAndDucksAndJumps()
	{
		Rail first = null;
		MineCart cart = RailCart(() =>
		{
			// The first rail spans x -3 to 3 and the second, centred at 23 and 40 wide, spans 3 to
			// 43, so the cart passes straight from one to the other at x 3.
			first = Rail(Vector3.zero, 6f, new Vector2(3f, 0f), 0f);
			Rail(new Vector3(23f, 0f, 0f), 40f, new Vector2(3f, 0f), 10f);
		});
		Rigidbody2D rb = cart.GetComponent<Rigidbody2D>();
		// On a rail the cart has no gravity and moves at exactly the rail's speed of 3.
		Assert.Equal(0f, rb.gravityScale);
		Assert.Equal(new Vector2(3f, 0f), rb.velocity);

		EngineHost.Hold(KeyCode.D);
		EngineHost.Frame();
		// D adds half the rail speed, 3 + 1.5 = 4.5; A takes it away, 3 - 1.5 = 1.5.
		Assert.Equal(4.5f, rb.velocity.x, 3);
		EngineHost.Release(KeyCode.D);
		EngineHost.Hold(KeyCode.A);
		EngineHost.Frame();
		Assert.Equal(1.5f, rb.velocity.x, 3);
		EngineHost.Release(KeyCode.A);
		EngineHost.Hold(KeyCode.S);
		EngineHost.Frame();
		// On the frame S is held, the speed left from A stays at 1.5, and the rider's Animator
		// gets duck set.
		Assert.Equal(1.5f, rb.velocity.x, 3);
		Assert.True(cart.anim2.GetBool("duck"));
		EngineHost.Release(KeyCode.S);

		// The first rail is expected to destroy itself once the cart has left it. Unity's
		// overloaded == makes a destroyed object compare equal to null.
		EngineHost.RunUntil(() => first == null, 2f);
		Assert.True(first == null);
		EngineHost.Frame();
		// One frame on the second rail tilts the cart to that rail's 10 degrees.
		Assert.Equal(10f, cart.transform.eulerAngles.z, 2);

		float ground = cart.transform.position.y;
		// K jumps: gravity turns on at scale 1 and the cart rises more than 2 units in 0.5 s.
		// Landing back on the rail turns gravity off and restores the rail's speed and tilt.
		EngineHost.Press(KeyCode.K);
		EngineHost.Run(0.5f);
		Assert.Equal(1f, rb.gravityScale);
		Assert.True(cart.transform.position.y > ground + 2f);
		Assert.True(EngineHost.RunUntil(() => rb.gravityScale == 0f, 3f));
		EngineHost.Frame();
		Assert.Equal(new Vector2(3f, 0f), rb.velocity);
		Assert.Equal(10f, cart.transform.eulerAngles.z, 2);
	}

	[Fact]
	public void ATubeHidesTheCartThenSendsItBackFromTheExit()
	{
		MineCart cart = RailCart(() =>
		{
			Rail(Vector3.zero, 6f, new Vector2(3f, 0f), 0f);
			// A tube is a zero-speed rail just ahead of the cart, with tube set and pos as the
			// place the cart comes out.
			Rail tube = Rail(new Vector3(4f, 0f, 0f), 1f, Vector2.zero, 0f);
			tube.tube = true;
			tube.pos = new Vector3(30f, 5f, 0f);
		});
		Rigidbody2D rb = cart.GetComponent<Rigidbody2D>();
		// The wheels renderer going off marks the cart entering the tube, where it stops dead.
		Assert.True(EngineHost.RunUntil(() => !cart.sss.enabled, 2f));
		Assert.Equal(Vector2.zero, rb.velocity);
		float x = cart.transform.position.x;
		// The cart holds still while hidden for 0.4 s. By 0.6 s its body sprite is back and it is
		// flipped (scale x -1). It moves at -3 at the exit's y of 5 and is already left of x 30.
		EngineHost.Run(0.4f);
		Assert.Equal(x, cart.transform.position.x);
		Assert.False(cart.GetComponent<SpriteRenderer>().enabled);
		EngineHost.Run(0.2f);
		Assert.True(cart.GetComponent<SpriteRenderer>().enabled);
		Assert.Equal(-1f, cart.transform.localScale.x);
		Assert.Equal(new Vector2(-3f, 0f), rb.velocity);
		Assert.Equal(5f, cart.transform.position.y);
		Assert.True(cart.transform.position.x < 30f);
		// Both objects named "rail" are gone once the cart has come out.
		Assert.Null(GameObject.Find("rail"));
	}

	[Fact]
	public void TheMineCameraStaysHigherOnceTheCartPassesTheDrop()
	{
		// MineCartScript on the camera follows its target's x. At 147 the camera has no lower
		// limit. Passing 149 sets minY to 1.54, and moving the cart back to 0 leaves it there, so
		// the drop lies between 147 and 149.
		PlayerCamera cam = null;
		GameObject cart = null;
		Level.Build(() =>
		{
			cam = Level.Camera();
			cart = Make("cart");
			Add<MineCartScript>(cam.gameObject).target = cart;
		});
		cart.transform.position = new Vector3(147f, 0f, 0f);
		EngineHost.Frame();
		Assert.Equal(float.NegativeInfinity, cam.minY);
		cart.transform.position = new Vector3(149f, 0f, 0f);
		EngineHost.Frame();
		cart.transform.position = Vector3.zero;
		EngineHost.Frame();
		Assert.Equal(1.54f, cam.minY);
	}

	[Fact]
	public void TheGroundCartStuckAtARockSaysSoAndKicksItselfFree()
	{
		// With the saved language ru, the stuck message is expected not to be the English
		// sentence.
		PlayerPrefs.SetString("language", "ru");
		minecart2 cart = null;
		Level.Build(() =>
		{
			Level.Camera();
			Level.Floor();
			// With unit-sized boxes, the rock's left edge is at x 1.5, so the cart (centre at 0,
			// half-width 0.5) stops at x 1.
			Make("rock", typeof(BoxCollider2D)).transform.position = new Vector3(2f, 0.5f, 0f);
			GameObject go = Make("cart", typeof(SpriteRenderer), typeof(Animator), typeof(AudioSource), typeof(Rigidbody2D), typeof(BoxCollider2D));
			go.transform.position = new Vector3(0f, 0.5f, 0f);
			cart = Add<minecart2>(go);
			cart.speed = 3f;
			// A layer mask with only the ground layer's bit set.
			cart.diagGround = 1 << Level.GroundLayer;
			cart.anim2 = Add<Animator>(Make("rider"));
			cart.spr = Add<SpriteRenderer>(Make("wheels"));
			cart.moveSound = Add<AudioSource>(Make("rumble"));
			cart.skin = Skin();
		});
		Rigidbody2D rb = cart.GetComponent<Rigidbody2D>();
		// After 1 s the cart has reached the rock. After 2.5 s more of being stuck it shows
		// GameData.text[0] while still at ground height 0.5. Within 0.8 s after that it has kicked
		// itself above 2.
		EngineHost.Run(1f);
		Assert.Equal(1f, cart.transform.position.x, 2);
		Assert.False(Shows(GameData.text[0]));
		EngineHost.Run(2.5f);
		Assert.NotEqual("This rusty thing is stuck again!", GameData.text[0]);
		Assert.True(Shows(GameData.text[0]));
		Assert.Equal(0.5f, cart.transform.position.y, 2);
		EngineHost.Run(0.8f);
		Assert.True(cart.transform.position.y > 2f);
		// Waits for the vertical speed to reach 0; by then the message must have gone.
		EngineHost.RunUntil(() => rb.velocity.y == 0f, 5f);
		Assert.False(Shows(GameData.text[0]));
		// Pressing R also sends the cart above 2 within 0.3 s.
		EngineHost.Press(KeyCode.R);
		EngineHost.Run(0.3f);
		Assert.True(cart.transform.position.y > 2f);

		// Tilted by a slope, the cart levels out on flat ground.
		EngineHost.RunUntil(() => rb.velocity.y == 0f, 5f);
		// Rotating by 20 degrees and setting gaga and ang to 20 gives the cart a tilt; on flat
		// ground, 0.2 s brings both ang and the z rotation back to 0.
		cart.transform.Rotate(new Vector3(0f, 0f, 20f));
		cart.gaga = cart.ang = 20f;
		EngineHost.Run(0.2f);
		Assert.Equal(0f, cart.ang);
		Assert.Equal(0f, cart.transform.eulerAngles.z, 3);
	}


	/// <summary>
	/// Reads a Rigidbody2D that is not among the given components, so the prefab from Level.Prefab
	/// must already carry one.
	/// </summary>
	static GameObject Floating(string name, params System.Type[] components)
	{
		GameObject go = Sinking(name, components);
		go.GetComponent<Rigidbody2D>().gravityScale = 0f;
		return go;
	}

	/// <summary>A river prefab tagged with its name; its copies go after 6 s.</summary>
	static GameObject Sinking(string name, params System.Type[] components)
	{
		GameObject go = Level.Prefab(name, components);
		// Tagging with the name lets Count find every copy through FindGameObjectsWithTag.
		go.tag = name;
		Add<DestroyAfterTime>(go).time = 6f;
		return go;
	}

	/// <summary>
	/// Loads lvl4 and builds a river with one entry in each of its arrays. The player raft is a
	/// body named plot under the hud, starting at (0, 15) with 3 HP and RiverControl. The crocodile
	/// prefab has 5 HP, ai on and its own death object. hard selects the variant that saves under
	/// lvlhard4 keys.
	/// </summary>
	static River RiverLevel(bool hard = false)
	{
		River river = null;
		Level.Load("lvl4", () =>
		{
			GameObject cam = Level.Camera().gameObject;
			Add<CameraShake>(cam);
			Interface hud = Add<Interface>(Make("hud"));
			hud.skin = Skin();
			hud.levelCoins = 60;
			Rigidbody2D plot = Body("plot");
			plot.transform.SetParent(hud.transform);
			plot.transform.position = new Vector3(0f, 15f, 0f);
			HitPoints hp = Add<HitPoints>(plot.gameObject);
			hp.maxHP = 3f;
			hp.treas = 0;
			Add<RiverControl>(plot.gameObject);

			river = Add<River>(Make("river"));
			river.hard = hard;
			river.back = new GameObject[] { Body("water").gameObject };
			// backSpeed, turnPoint and startPoint are per-layer arrays matching back's length; new
			// float[1] gives a start point of 0.
			river.backSpeed = new float[] { -3f };
			river.turnPoint = new float[] { -20f };
			river.startPoint = new float[1];
			river.baclground = new GameObject[] { Body("hills").gameObject };
			river.stone = new GameObject[] { Floating("stone") };
			river.log = new GameObject[] { Floating("log") };
			river.coin = Floating("coin");
			river.bubbles = Floating("bubbles");
			river.splash = Floating("splash");
			river.piranha = Sinking("piranha", typeof(Isometric), typeof(Bullets), typeof(Jumping));
			river.piranha.GetComponent<Jumping>().speed = new Vector2(2f, 6f);
			river.salt = Sinking("salt", typeof(Isometric));
			river.fallingStone = new GameObject[] { Sinking("boulder", typeof(Isometric)) };
			river.bat = Floating("bat", typeof(RiverSeek), typeof(Isometric));
			river.crocodile = Level.Prefab("crocodile", typeof(Animator), typeof(HitPoints));
			HitPoints croco = river.crocodile.GetComponent<HitPoints>();
			croco.ai = true;
			croco.treas = 0;
			croco.maxHP = 5f;
			croco.methodOnDeath = string.Empty;
			croco.deathAnim = Floating("crocoDeath");
			Add<DestroyAfterTime>(river.crocodile).time = 20f;
			river.target = plot.gameObject;
			river.cam = cam;
			river.mountain = Body("mountain").gameObject;
			river.lastecki = Body("lastecki");
			river.dropsound = Level.Clip;
			river.skin = Skin();
		});
		return river;
	}

	/// <summary>
	/// Counts active objects tagged name, which Sinking sets on each prefab and so on its copies.
	/// </summary>
	static int Count(string name)
	{
		return GameObject.FindGameObjectsWithTag(name).Length;
	}

	[Fact]
	public void TheRiverHeroRidesThroughTheWavesAndTheVictorySavesTheLevel()
	{
		River river = RiverLevel();
		GameObject plot = GameObject.Find("plot");
		// D for 1 s, then down for 0.2 s, moves the raft from (0, 15) to about (5, 14). That is
		// roughly 5 units/s across and 1 / 0.2 = 5 units/s down.
		EngineHost.Hold(KeyCode.D);
		EngineHost.Run(1f);
		EngineHost.Release(KeyCode.D);
		EngineHost.SetAxis("Vertical", -1f);
		EngineHost.Run(0.2f);
		EngineHost.SetAxis("Vertical", 0f);
		Assert.InRange(plot.transform.position.x, 4.8f, 5.2f);
		Assert.InRange(plot.transform.position.y, 13.8f, 14.2f);

		// The waves are checked by elapsed time: stones by about 4.2 s, piranhas by 16.2 s, salt
		// by 36.2 s, bats by 50.2 s and the crocodile by 60.2 s.
		EngineHost.Run(3f);
		Assert.True(Count("stone") >= 6);
		EngineHost.Run(12f);
		Assert.True(Count("piranha") >= 1);
		EngineHost.Run(20f, 0.1f);
		Assert.True(Count("salt") >= 4);
		EngineHost.Run(14f, 0.1f);
		Assert.True(Count("bat") >= 2);
		EngineHost.Run(10f, 0.1f);
		Assert.NotNull(GameObject.Find("croco"));

		// The coin count is set just before the end. At a duration of 170 the raft's control is
		// off but nothing is saved yet. By 177, unlocked5, lvl4comp and lvl4coins are written. The
		// total coins also become 12, because the prefs file was deleted at test start.
		plot.GetComponent<HitPoints>().coins = 12;
		EngineHost.RunUntil(() => river.duration >= 170f, 120f, 0.1f);
		EngineHost.Run(0.2f);
		Assert.False(plot.GetComponent<RiverControl>().enabled);
		Assert.Equal(0, PlayerPrefs.GetInt("unlocked5"));
		Assert.True(EngineHost.RunUntil(() => river.duration >= 177f, 8f, 0.1f));
		EngineHost.Frame();
		Assert.Equal(1, PlayerPrefs.GetInt("unlocked5"));
		Assert.Equal(1, PlayerPrefs.GetInt("lvl4comp"));
		Assert.Equal(12, PlayerPrefs.GetInt("lvl4coins"));
		Assert.Equal(12, PlayerPrefs.GetInt("coins"));
		EngineHost.Frame();
		Assert.True(Shows(Localization.menu[26]));

		// K leaves the finished level for the menu scene.
		EngineHost.Press(KeyCode.K);
		EngineHost.RunUntil(() => EngineHost.Scene != "lvl4", 2f);
		Assert.Equal("menu", EngineHost.Scene);
	}

	[Fact]
	public void TheHardRiverKeepsTheGemRecordAndTheRestartKeyReloads()
	{
		// Starts from a hard record of 3 gems and an achievement count of 5; the raft reads the
		// record into hp.gem.
		PlayerPrefs.SetInt("lvlhard4gems", 3);
		PlayerPrefs.SetInt("achGems", 5);
		River river = RiverLevel(true);
		EngineHost.Frame();
		HitPoints hp = GameObject.Find("plot").GetComponent<HitPoints>();
		Assert.Equal(3, hp.gem);
		hp.gem = 16;
		// A duration just under 177 ends the level within 0.2 s.
		river.duration = 176.95f;
		EngineHost.Run(0.2f);
		Assert.Equal(1, PlayerPrefs.GetInt("unlocked5"));
		Assert.Equal(1, PlayerPrefs.GetInt("lvlhard4comp"));
		// Hard completion writes only the lvlhard4 keys, not lvl4comp.
		Assert.Equal(0, PlayerPrefs.GetInt("lvl4comp"));
		// The record becomes 16 and the gem total 16 - 3 = 13, only the gain over the old record.
		// The GEMS stat becomes 5 + 13 = 18, and ACH_GEMS_15 is unlocked.
		Assert.Equal(16, PlayerPrefs.GetInt("lvlhard4gems"));
		Assert.Equal(13, PlayerPrefs.GetInt("gems"));
		Assert.True(Steam_Events.IsUnlocked("ACH_GEMS_15"));
		Assert.Equal(18f, Steam_Events.GetStats("GEMS"));
		// L reloads the level: after 1.4 s the river found is a new component.
		EngineHost.Press(KeyCode.L);
		EngineHost.Run(1.4f);
		Assert.NotSame(river, GameObject.Find("river").GetComponent<River>());
	}

	[Fact]
	public void AHopperLandsOnItsLaneAndStopsAfterItsHops()
	{
		Rigidbody2D fish = null;
		// EngineHost.Build gives no camera or floor. The fish falls under gravity 1 onto its
		// Isometric lane at y -1, with two hops 0.2 s apart at speed (2, 5).
		EngineHost.Build(() =>
		{
			fish = Body("fish");
			fish.gravityScale = 1f;
			Add<Isometric>(fish.gameObject).dpoint = -1f;
			Jumping hop = Add<Jumping>(fish.gameObject);
			hop.speed = new Vector2(2f, 5f);
			hop.cd = 0.2f;
			hop.jumps = 2;
		});
		EngineHost.Frame();
		// On the first frame it moves left at speed.x, -2.
		Assert.Equal(-2f, fish.velocity.x);
		float[] heights = new float[6];
		for (int i = 0; i < 6; i++)
		{
			EngineHost.Run(0.6f);
			heights[i] = fish.transform.position.y;
		}
		// Sampled every 0.6 s: at 0.6 and 1.8 s it is above 0 in a hop, and the last two samples
		// sit on the lane at -1, so it stops after its two hops.
		Assert.True(heights[0] > 0f && heights[2] > 0f);
		Assert.Equal(new float[] { -1f, -1f }, heights.Skip(4));
	}


	/// <summary>
	/// A dialogue over dialogue1 with six speaker flags, all false, and no condition.
	/// </summary>
	static Dialogue Talk(string name)
	{
		Dialogue d = Add<Dialogue>(Make(name, typeof(Animator)));
		d.textFileName = "dialogue1";
		d.playerSpeech = new bool[6];
		d.condition = string.Empty;
		d.skin = Skin();
		return d;
	}

	/// <summary>
	/// The hero starts at x 0 and a pointer to lvl3 sits far off at x 90. The elder's 1 by 2
	/// trigger is at x 3. Its talk depends on unlocked3, and the speaker flags alternate, starting
	/// with a false.
	/// </summary>
	static Dialogue Elder()
	{
		Dialogue talk = null;
		Level.Build(() =>
		{
			Level.Camera();
			Level.Floor();
			Level.Player(new Vector3(0f, 0.5f, 0f));
			Level.Pointer("lvl3", new Vector3(90f, 1f, 0f));
			talk = Talk("elder");
			talk.condition = "unlocked3";
			talk.playerSpeech = new bool[] { false, true, false, true, false, true };
			Trigger(talk.gameObject, new Vector3(3f, 1f, 0f), new Vector2(1f, 2f));
		});
		return talk;
	}

	[Fact]
	public void TheTalkHoldsTheHeroKeysTurnItsLinesAndTheEndGivesTheBrewOnce()
	{
		Dialogue talk = Elder();
		GameObject hero = GameObject.Find("player");
		EngineHost.Run(0.1f);
		EngineHost.Hold(KeyCode.D);
		// Walking right into the trigger starts the talk. While it runs, the hero's controller and
		// attack are off and its body is stopped.
		Assert.True(EngineHost.RunUntil(() => talk.active, 3f));
		EngineHost.Release(KeyCode.D);
		EngineHost.Frame();
		Assert.False(hero.GetComponent<PlatformerController>().enabled);
		Assert.False(hero.GetComponent<MeleeAttack>().enabled);
		Assert.Equal(Vector2.zero, hero.GetComponent<Rigidbody2D>().velocity);
		string[] lines = Localization.GetTextData("dialogue1");
		Assert.Equal(6, lines.Length);
		// Each of the six lines must appear within 3 s and Return moves on; cons stays 0 until the
		// last line.
		foreach (string line in lines)
		{
			Assert.True(EngineHost.RunUntil(() => Shows(line), 3f), line);
			Assert.Equal(0, PlayerPrefs.GetInt("cons"));
			EngineHost.Press(KeyCode.Return);
			EngineHost.Frame();
		}
		// After the last line, control returns and slot 7 is chosen with one brew, saved as
		// consAv7 1 and cons 7.
		Assert.False(talk.active);
		Assert.True(hero.GetComponent<PlatformerController>().enabled);
		Assert.True(hero.GetComponent<Consumables>().enabled);
		Assert.Equal(7, hero.GetComponent<Interface>().consNum);
		Assert.Equal(1, hero.GetComponent<Consumables>().amount);
		Assert.Equal(1, PlayerPrefs.GetInt("consAv7"));
		Assert.Equal(7, PlayerPrefs.GetInt("cons"));

		// With the brew used up, walking out left and back right past x 3 neither restarts the
		// talk nor gives a second brew.
		hero.GetComponent<Consumables>().amount = 0;
		EngineHost.Hold(KeyCode.A);
		EngineHost.Run(1f);
		EngineHost.Release(KeyCode.A);
		EngineHost.Hold(KeyCode.D);
		EngineHost.Run(1.5f);
		Assert.False(talk.active);
		Assert.True(hero.transform.position.x > 3f);
		Assert.Equal(0, hero.GetComponent<Consumables>().amount);
	}

	[Fact]
	public void TheTalkIsGoneOnceLevelThreeIsOpen()
	{
		// With level three open, the elder is removed within 0.1 s.
		PlayerPrefs.SetInt("unlocked3", 1);
		Elder();
		EngineHost.Run(0.1f);
		Assert.Null(GameObject.Find("elder"));
	}


	/// <summary>
	/// Loads cutscene1 with Cutscene1 on the main camera: one cloud at speed -0.5, the fire and
	/// flash light off, and the screen mask starting full at 1. Returns the mask effect.
	/// </summary>
	static ScreenTransitionImageEffect Intro()
	{
		Cutscene1 intro = null;
		Level.Load("cutscene1", () =>
		{
			intro = Add<Cutscene1>(MainCamera());
			intro.obj = new Rigidbody2D[] { Body("cloud") };
			intro.speed = new float[] { -0.5f };
			intro.laga = EngineHost.Prefab("laga");
			intro.GetComponent<ScreenTransitionImageEffect>().maskValue = 1f;
			intro.fire = Make("fire", typeof(SpriteRenderer));
			intro.fire.GetComponent<SpriteRenderer>().enabled = false;
			intro.gnomik = Add<ParticleSystem>(Make("gnomik"));
			intro.plane = Body("plane");
			intro.plan = Add<AudioSource>(intro.plane.gameObject);
			intro.drop = intro.sonic = Level.Clip;
			intro.lagar = Add<Light>(Make("lagar"));
			intro.lagar.enabled = false;
		});
		return intro.GetComponent<ScreenTransitionImageEffect>();
	}

	[Fact]
	public void TheIntroPlaysItsEventsInTimeThenLoadsTheMap()
	{
		ScreenTransitionImageEffect mask = Intro();
		Light flash = GameObject.Find("lagar").GetComponent<Light>();
		Rigidbody2D plane = GameObject.Find("plane").GetComponent<Rigidbody2D>();
		// Timeline in elapsed seconds: by 1.5 the mask has cleared and the cloud drifts at -0.5.
		// At 2.1 the flash is on and a laga clone stands at (5, 2). By 2.5 the flash is off. By
		// 9.2 the fire and particles are on, and by 11.7 the plane has gravity 0.2 and its sound
		// has stopped. At 16.9 the mask is full again, and by 17.4 the menu scene is loaded.
		EngineHost.Run(1.5f);
		Assert.Equal(0f, mask.maskValue, 2);
		Assert.Equal(-0.5f, GameObject.Find("cloud").GetComponent<Rigidbody2D>().velocity.x);
		EngineHost.Run(0.6f);
		Assert.True(flash.enabled);
		Assert.Equal(new Vector3(5f, 2f, 0f), GameObject.Find("laga(Clone)").transform.position);
		EngineHost.Run(0.4f);
		Assert.False(flash.enabled);
		EngineHost.Run(6.7f);
		Assert.True(GameObject.Find("fire").GetComponent<SpriteRenderer>().enabled);
		Assert.True(GameObject.Find("gnomik").GetComponent<ParticleSystem>().emission.enabled);
		EngineHost.Run(2.5f);
		Assert.Equal(0.2f, plane.gravityScale);
		Assert.False(plane.GetComponent<AudioSource>().isPlaying);
		EngineHost.Run(5.2f);
		Assert.Equal("cutscene1", EngineHost.Scene);
		Assert.Equal(1f, mask.maskValue, 2);
		EngineHost.Run(0.5f);
		Assert.Equal("menu", EngineHost.Scene);
	}

	[Fact]
	public void TheMenuKeySkipsTheIntroAfterAFade()
	{
		ScreenTransitionImageEffect mask = Intro();
		EngineHost.Run(3f);
		// Escape at 3 s fades the mask to full over 1.4 s while the scene stays; 0.2 s later the
		// menu loads.
		EngineHost.Hold(KeyCode.Escape);
		EngineHost.Run(1.4f);
		Assert.Equal("cutscene1", EngineHost.Scene);
		Assert.Equal(1f, mask.maskValue, 2);
		EngineHost.Run(0.2f);
		Assert.Equal("menu", EngineHost.Scene);
	}


	/// <summary>
	/// A named sprite renderer, drawn or hidden as on says.
	/// </summary>
	static SpriteRenderer Sprite(string name, bool on = true)
	{
		SpriteRenderer r = Add<SpriteRenderer>(Make(name));
		r.enabled = on;
		return r;
	}

	/// <summary>
	/// Loads cutscene2 with cutscene2 on the camera and the mask starting full. The player body is
	/// tagged "player" and has HitPoints, and the coin prefab is a tagged trigger. lever2, cell2
	/// and windows start hidden and the other sprites are drawn. hard picks the hard route.
	/// </summary>
	static cutscene2 Ending(bool hard)
	{
		cutscene2 end = null;
		Level.Load("cutscene2", () =>
		{
			GameObject cam = MainCamera();
			cam.GetComponent<ScreenTransitionImageEffect>().maskValue = 1f;
			end = Add<cutscene2>(cam);
			Add<CameraShake>(cam);
			end.hard = hard;
			end.rb = Body("player");
			end.rb.gameObject.tag = "player";
			Add<BoxCollider2D>(end.rb.gameObject);
			Add<HitPoints>(end.rb.gameObject).treas = 0;
			end.anim = end.rb.GetComponent<Animator>();
			end.coinspawner = end.rb.gameObject;
			end.coin = Level.Prefab("coin", typeof(BoxCollider2D), typeof(Coin));
			end.coin.tag = "coin";
			end.coin.GetComponent<BoxCollider2D>().isTrigger = true;
			end.titleText = Make("title", typeof(TextMesh));
			end.snd = end.sn2d = end.doorOpen = end.doorClose = Level.Clip;
			end.lever1 = Sprite("lever1");
			end.lever2 = Sprite("lever2", false);
			end.cell1 = Sprite("cell1");
			end.cell2 = Sprite("cell2", false);
			end.cell = Body("cell");
			end.girl = Body("girl");
			end.dial = Talk("elder");
			end.dial2 = Talk("girlTalk");
			end.dial3 = Talk("guard");
			end.chest = Add<Animator>(Make("chest"));
			end.door = Sprite("door").gameObject;
			end.windows = Sprite("windows", false).gameObject;
			end.skies = Sprite("skies");
			end.stars1 = Sprite("stars1");
			end.stars2 = Sprite("stars2");
			end.stars3 = Sprite("stars3");
			end.zorg = EngineHost.Prefab("zorg");
			end.tast = Add<UnityEngine.UI.Text>(EngineHost.UiObject("tast"));
		});
		return end;
	}

	[Fact]
	public void TheEndingPansToTheHeroThenRollsTheCreditsAndLoadsTheMap()
	{
		cutscene2 end = Ending(false);
		Transform cam = end.transform;
		TextMesh title = GameObject.Find("title").GetComponent<TextMesh>();
		// Language is ru from test setup, so the title shows the ru credits2 text. The camera x
		// range fits panning at 1.8 units/s from x 0, while the hero walks at 2.02.
		EngineHost.Run(5.9f);
		Assert.Equal(Resources.Load<TextAsset>("Localization/ru/credits2").text, title.text);
		Assert.InRange(cam.position.x, 1.8f * 5.8f, 1.8f * 5.9f);
		Assert.Equal(2.02f, end.rb.velocity.x);
		// By 6.1 s the hero has stopped. The camera then holds for 5 s while the mask fades to
		// full.
		EngineHost.Run(0.2f);
		float x = cam.position.x;
		Assert.Equal(Vector2.zero, end.rb.velocity);
		EngineHost.Run(5f);
		Assert.Equal(x, cam.position.x);
		Assert.Equal(1f, end.GetComponent<ScreenTransitionImageEffect>().maskValue, 2);
		// Two seconds later the credits music plays and the camera has jumped to (-26.29, -0.71).
		// The title rises more than 30 units over 59.5 s, and the menu loads within 0.6 s more.
		EngineHost.Run(2f);
		AudioSource music = end.GetComponent<AudioSource>();
		Assert.Equal("credits", music.clip.name);
		Assert.True(music.isPlaying);
		Assert.Equal(new Vector3(-26.29f, -0.71f, -10f), cam.position);
		float y = title.transform.position.y;
		EngineHost.Run(59.5f, 0.1f);
		Assert.True(title.transform.position.y > y + 30f);
		Assert.Equal("cutscene2", EngineHost.Scene);
		EngineHost.Run(0.6f, 0.1f);
		Assert.Equal("menu", EngineHost.Scene);
	}

	[Fact]
	public void TheMenuKeySkipsTheEndingAfterAFade()
	{
		Ending(false);
		// Escape at 2 s fades over 1.4 s, then the menu loads 0.2 s later.
		EngineHost.Run(2f);
		EngineHost.Hold(KeyCode.Escape);
		EngineHost.Run(1.4f);
		Assert.Equal("cutscene2", EngineHost.Scene);
		EngineHost.Run(0.2f);
		Assert.Equal("menu", EngineHost.Scene);
	}

	[Fact]
	public void TheHardEndingFreesTheGirlTalksShakesAndGoesHomeBeforeTheCredits()
	{
		cutscene2 end = Ending(true);
		Transform cam = end.transform;
		// By 13.5 s the lever has switched, the first cell sprite is hidden and the cell has
		// dropped to about y -4.9. By 16 s the first dialogue line is shown, and over the next 2.5
		// s the camera moves.
		EngineHost.Run(13.5f);
		string[] lines = Localization.GetTextData("dialogue1");
		Assert.True(GameObject.Find("lever2").GetComponent<SpriteRenderer>().enabled);
		Assert.False(GameObject.Find("cell1").GetComponent<SpriteRenderer>().enabled);
		Assert.Equal(-4.9f, end.cell.transform.position.y, 1);
		EngineHost.Run(2.5f);
		Assert.True(Shows(lines[0]));
		Vector3 still = cam.position;
		EngineHost.Run(2.5f);
		Assert.NotEqual(still, cam.position);
		// By 27.5 s the camera rests at (58.27, -1.77). Next come the en end text, then the lit
		// windows with ambient red at 0.1, then the credits music. The menu loads 60 s after the
		// music starts, to the nearest second.
		EngineHost.Run(9f, 0.1f);
		Assert.Equal(new Vector3(58.27f, -1.77f, -10f), cam.position);
		Assert.True(EngineHost.RunUntil(() => end.tast.text != string.Empty, 25f, 0.1f));
		Assert.Equal(Resources.Load<TextAsset>("Localization/en/end").text, end.tast.text);
		Assert.True(EngineHost.RunUntil(() => GameObject.Find("windows").GetComponent<SpriteRenderer>().enabled, 35f, 0.1f));
		Assert.Equal(0.1f, RenderSettings.ambientLight.r, 2);
		AudioSource music = end.GetComponent<AudioSource>();
		Assert.True(EngineHost.RunUntil(() => music.clip != null && music.clip.name == "credits", 15f, 0.1f));
		float credits = Time.time;
		EngineHost.RunUntil(() => EngineHost.Scene == "menu", 61f, 0.1f);
		Assert.Equal(credits + 60f, Time.time, 0);
	}

	[Fact]
	public void TheCutsceneCoinFliesOutAndIsNotTaken()
	{
		cutscene2 end = Ending(false);
		EngineHost.Run(0.1f);
		// Firing the coinuha event throws a coin clone upward at more than 7 units/s. The player's
		// HitPoints does not collect it, so its coins stay at 0.
		Level.Event(end.gameObject, "coinuha");
		EngineHost.Run(0.1f);
		Assert.True(GameObject.Find("coin(Clone)").GetComponent<Rigidbody2D>().velocity.y > 7f);
		Assert.Equal(0, end.rb.GetComponent<HitPoints>().coins);
	}


	[Fact]
	public void TheTutorialPromptsWithTheBoundKeysAndItsExitOpensTheTitle()
	{
		// Rebinds slots 2 and 3 to Q and R and slot 8 to F2, so the prompts must show the bound
		// names. Slot 4 keeps LeftShift from test setup.
		CustomInput.keys[2] = KeyCode.Q;
		CustomInput.keys[3] = KeyCode.R;
		CustomInput.keys[8] = KeyCode.F2;
		Level.Load("tutorial", () =>
		{
			Add<Tutorial>(Level.Camera().gameObject).skin = Skin();
			Level.Floor();
			Level.Player(new Vector3(0f, 0.5f, 0f));
			Level.Pointer("tutorial", new Vector3(14f, 1f, 0f)).tutorial = true;
		});
		EngineHost.Run(0.1f);
		string[] text = Localization.GetTextData("tutorial");
		Assert.True(Shows(text[0] + "Q/R" + text[1] + ".\n \n" + text[0] + "LeftShift" + text[2] + text[3]));
		EngineHost.Hold(KeyCode.R);
		// Holding R walks the hero right past x 11, toward the tutorial pointer at x 14, where the
		// second prompt names F2.
		Assert.True(EngineHost.RunUntil(() => GameObject.Find("player").transform.position.x > 11f, 5f));
		Assert.True(Shows(text[5] + "F2" + text[6] + ". \n \n" + text[7]));
		// The exit unlocks ACH_TUTORIAL and saves achievTutor. From the next frame the custom23
		// style is no longer drawn, and mainmenu loads between 1.2 and 1.3 s later.
		Assert.True(EngineHost.RunUntil(() => Steam_Events.IsUnlocked("ACH_TUTORIAL"), 3f));
		Assert.Equal(1, PlayerPrefs.GetInt("achievTutor"));
		EngineHost.Frame();
		Assert.DoesNotContain(EngineHost.Gui, c => c.style != null && c.style.name == "custom23");
		EngineHost.Run(1.2f);
		Assert.Equal("tutorial", EngineHost.Scene);
		EngineHost.Run(0.1f);
		Assert.Equal("mainmenu", EngineHost.Scene);
	}
}
