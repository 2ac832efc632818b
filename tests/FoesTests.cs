/*
 * Drives the enemy, boss, arena and level-mechanic scripts through the engine host and checks what
 * they do to the hero. Each test builds its scene inside Level.Build or Level.Load, so the fields
 * are set before the scripts wake. Hero fills the shared hero, heroHp and exit fields and comes
 * first in every build, because Grave and the assertions read those fields. The helpers Child,
 * Bite, Shot, Arm, Body, Grave and Kong assemble parts and prefabs. EngineHost.Frame, Run and
 * RunUntil then advance time, and the asserts read the state that results.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Enemies, bosses, the arena gauntlet and the level mechanics.</summary>
public class FoesTests : Scene
{
	/// <summary>
	/// Set again by Hero on each build, so a reload through Level.Load points these fields at the
	/// new scene's objects.
	/// </summary>
	GameObject hero;
	HitPoints heroHp;
	GameLogic exit;

	/// <summary>Camera, floor, exit and the hero on layer 8, where the enemies' hit boxes look,
	/// hurt by enemy attacks tagged "bullets".</summary>
	void Hero(float x, float hp = 3f, float y = 0.5f)
	{
		Level.Camera();
		Level.Floor();
		// The exit sits at x 90, away from every spot the tests place the hero; the boss and arena
		// tests read its bossFight, boss and sprite state.
		exit = Level.Pointer("lvl4", new Vector3(90f, 1f, 0f));
		hero = Level.Player(new Vector3(x, y, 0f));
		hero.layer = 8;
		heroHp = hero.GetComponent<HitPoints>();
		// Bite tags each attack box and shot made by these helpers "bullets", which matches this.
		heroHp.teg = "bullets";
		// The default of 3 is the baseline that the attacked checks compare against.
		heroHp.maxHP = hp;
	}

	static GameObject Child(GameObject parent, string name, Vector2 size = default)
	{
		GameObject go = new GameObject(name);
		// SetParent keeps the world position, so localPosition is reset afterwards to put the
		// child exactly on the parent's origin.
		go.transform.SetParent(parent.transform);
		go.transform.localPosition = Vector3.zero;
		// A zero size, the default, means no collider; otherwise the child gets a trigger box, as
		// the walker's eyes, the worm's mouth and the shaman's head use.
		if (size != Vector2.zero)
		{
			BoxCollider2D box = go.AddComponent<BoxCollider2D>();
			box.size = size;
			box.isTrigger = true;
		}
		return go;
	}

	/// <summary>An attack box that hurts the hero while it touches him.</summary>
	static Bullets Bite(GameObject owner, float size = 1.5f)
	{
		BoxCollider2D box = owner.AddComponent<BoxCollider2D>();
		box.isTrigger = true;
		box.size = new Vector2(size, size);
		// The owner is tagged rather than the box; for a child part made by Child, only that child
		// carries the tag.
		owner.tag = "bullets";
		Bullets b = owner.AddComponent<Bullets>();
		b.damage = 1f;
		// An attack box stays after touching the hero; Shot switches this back on for projectiles.
		b.destroyable = false;
		return b;
	}

	/// <summary>A projectile prefab: a trigger box, Bullets, no gravity.</summary>
	static GameObject Shot(string name, float speed = 0f)
	{
		// Clones that scripts make from this prefab are found later under the name plus "(Clone)".
		GameObject go = Level.Prefab(name);
		// No gravity by default; the stones case sets it back to 1 so that its rocks fall.
		go.GetComponent<Rigidbody2D>().gravityScale = 0f;
		Bullets b = Bite(go, 0.3f);
		b.destroyable = true;
		b.speed = speed;
		b.destroyTime = 5f;
		return go;
	}

	static T Arm<T>(HitPoints foe) where T : Component
	{
		// Called inside the build, after Level.Enemy, so the test can set the script's fields
		// before it wakes.
		return foe.gameObject.AddComponent<T>();
	}

	[Theory]
	[InlineData("lunge")]
	[InlineData("dive")]
	[InlineData("walker")]
	[InlineData("follower")]
	[InlineData("turret")]
	[InlineData("stones")]
	[InlineData("trap")]
	[InlineData("ghost")]
	[InlineData("worm")]
	[InlineData("bee")]
	[InlineData("stone")]
	public void EachEnemyKindAttacksTheHeroAsItsScriptSays(string kind)
	{
		// Defaults for most kinds: no animation events to play, and success means the hero has
		// lost any of his 3 hit points. Kinds whose attack shows elsewhere replace one or both
		// checks.
		Func<bool> animator = () => false;
		Func<bool> attacked = () => heroHp.currentHP < 3f;
		Level.Build(() =>
		{
			Hero(0f);
			HitPoints foe = Level.Enemy(kind, new Vector3(3f, 0.5f, 0f), 3f);
			GameObject go = foe.gameObject;
			Animator anim = go.GetComponent<Animator>();
			switch (kind)
			{
				case "lunge":
					DetectAttack lunge = Arm<DetectAttack>(foe);
					lunge.range = 5f;
					lunge.speed = 8f;
					Bite(Child(go, "jaws"));
					break;
				case "dive":
					// The 5 x 6 trigger around (2, 2.5) spans x -0.5 to 4.5 and y -0.5 to 5.5, so
					// it covers the hero at (0, 0.5). Run for the full 0.5 s, the speed (-6, -4)
					// moves the foe 3 left and 2 down, to (-1, 0.5).
					go.transform.position = new Vector3(2f, 2.5f, 0f);
					go.GetComponent<BoxCollider2D>().isTrigger = true;
					go.GetComponent<BoxCollider2D>().size = new Vector2(5f, 6f);
					ForwardAttack dive = Arm<ForwardAttack>(foe);
					dive.speed = new Vector2(-6f, -4f);
					dive.time = 0.5f;
					Bite(Child(go, "beak"));
					break;
				case "walker":
					go.GetComponent<Rigidbody2D>().isKinematic = false;
					// The 7 x 1 eyes box centred on the foe at x 3 spans x -0.5 to 6.5 and covers
					// the hero at x 0.
					Crawler crawl = Child(go, "eyes", new Vector2(7f, 1f)).AddComponent<Crawler>();
					crawl.timeBeforeAttack = 0.2f;
					crawl.attackLenght = 0.5f;
					crawl.speed = 6f;
					Bite(Child(go, "jaws"));
					break;
				case "follower":
					go.GetComponent<Rigidbody2D>().isKinematic = false;
					Follower f = Arm<Follower>(foe);
					f.speed = 2f;
					f.attackRange = 1f;
					f.animationLenght = 0.5f;
					f.baseScale = 1f;
					f.damageArea = new Vector2(1.5f, 1.5f);
					f.damage = 1f;
					f.spawner = Child(go, "fist");
					f.spawner.transform.localPosition = new Vector3(0.6f, 0f, 0f);
					f.bullet = Shot("spit");
					f.bulletSpeed = 6f;
					// The Animator here plays no clips, so the test calls the Damage and Shot
					// events itself once the attack flag is set. Short-circuiting means Hit runs
					// only when GetBool is true.
					animator = () => anim.GetBool("attack") && Hit(go, "Damage") && Hit(go, "Shot");
					// Both a hit on the hero and a spit clone flying left, towards the hero, are
					// required.
					attacked = () => heroHp.currentHP < 3f && GameObject.Find("spit(Clone)").GetComponent<Rigidbody2D>().velocity.x < 0f;
					break;
				case "turret":
					PeriodicAttack turret = Arm<PeriodicAttack>(foe);
					turret.time = 0.5f;
					turret.animLenght = 0.3f;
					turret.right = false;
					turret.spawner = Child(go, "muzzle");
					turret.bullet = Shot("bullet", 6f);
					animator = () => anim.GetBool("attack") && Hit(go, "Spawn") && Hit(go, "Refresh");
					break;
				case "stones":
					// The spawner hangs 5 units above the hero, and its rock keeps gravity 1 so
					// that it drops onto him.
					go.transform.position = new Vector3(0f, 5f, 0f);
					PeriodicSpawner rocks = Arm<PeriodicSpawner>(foe);
					rocks.time = 0.5f;
					rocks.stoneRandomizer = true;
					rocks.spawn = Shot("rock");
					rocks.spawn.GetComponent<Rigidbody2D>().gravityScale = 1f;
					break;
				case "trap":
					// The 1 x 8 trigger at (0, 4) spans y 0 to 8 straight above the hero.
					go.transform.position = new Vector3(0f, 4f, 0f);
					go.GetComponent<BoxCollider2D>().isTrigger = true;
					go.GetComponent<BoxCollider2D>().size = new Vector2(1f, 8f);
					OneShotSpawner trap = Arm<OneShotSpawner>(foe);
					trap.obj = Shot("log", 0f);
					trap.obj.AddComponent<Particles>().groundLife = true;
					trap.speed = new Vector2(0f, -5f);
					break;
				case "ghost":
					Grave(foe);
					// The pattern match yields false until the grave has called up a ghost clone;
					// AnimationStop receives "shot" as its single argument.
					animator = () => GameObject.Find("ghost(Clone)") is GameObject g && g.GetComponent<Animator>().GetBool("shot") && Hit(g, "Shot") && Hit(g, "AnimationStop", "shot");
					break;
				case "worm":
					Camera.main.gameObject.AddComponent<CameraShake>();
					go.GetComponent<SpriteRenderer>().enabled = false;
					Worm worm = Child(go, "mouth", new Vector2(7f, 1f)).AddComponent<Worm>();
					worm.timeBeforeAttack = 0.5f;
					worm.animLenght = 1f;
					worm.salt = Level.Prefab("salt");
					worm.crater = Level.Prefab("crater");
					// The worm is judged on its own state: the attack flag, its sprite shown again
					// after being hidden here, and the salt and crater clones.
					attacked = () => anim.GetBool("attack") && go.GetComponent<SpriteRenderer>().enabled && GameObject.Find("salt(Clone)") && GameObject.Find("crater(Clone)");
					break;
				case "bee":
					go.transform.position = new Vector3(-3f, 1f, 0f);
					Arm<SinBee>(foe).a = 0.5f;
					Bite(Child(go, "sting"));
					break;
				case "stone":
					go.transform.position = new Vector3(6f, 0.5f, 0f);
					go.GetComponent<Rigidbody2D>().isKinematic = false;
					Arm<RollingStone>(foe);
					Bite(Child(go, "edge"));
					break;
			}
		});
		EngineHost.Frame();
		// Each step plays any pending events before testing the outcome, so events and checks
		// interleave frame by frame; kind names the failing case.
		Assert.True(EngineHost.RunUntil(() => { animator(); return attacked(); }, 5f), kind);
	}

	[Theory]
	[InlineData("spider", "achievSpider", "ACH_BOSSSPIDER")]
	[InlineData("kong", "achievKong", "ACH_BOSSMONKEY")]
	[InlineData("shaman", "achievShaman", "ACH_BOSSSHAMAN")]
	[InlineData("swamp", "achievFrog", "ACH_BOSSFROG")]
	public void BossFightsStartAttackAndEndWithTheirAchievement(string kind, string achVar, string ach)
	{
		// Kinds that set no start or end condition of their own pass those checks at once; every
		// case sets attacks.
		Func<bool> started = () => true, attacks = null, ended = () => true;
		HitPoints boss = null;
		Level.Build(() =>
		{
			// The spider fight puts the hero at 65 and the others at 10. With 99 hit points he can
			// take 8 s of attacks.
			Hero(kind == "spider" ? 65f : 10f, 99f);
			PlayerCamera cam = Camera.main.GetComponent<PlayerCamera>();
			Camera.main.gameObject.AddComponent<CameraShake>();
			// The boss stands 4 units right of the hero and 3 up: (69, 3) for the spider, (14, 3)
			// for the others.
			boss = Level.Enemy(kind, new Vector3(hero.transform.position.x + 4f, 3f, 0f), 40f);
			GameObject go = boss.gameObject;
			Animator anim = go.GetComponent<Animator>();
			exit.bossFight = true;
			exit.boss = go;
			exit.achVar = achVar;
			switch (kind)
			{
				case "spider":
					Broodmother b = Arm<Broodmother>(boss);
					b.player = hero;
					b.speed = 2f;
					b.pavel = new GameObject("pavel");
					b.eyes = new GameObject[0];
					b.spiderSpawn = new Transform[0];
					b.spawner = Child(go, "fangs");
					b.bullet = Shot("web");
					b.snd = b.mus = b.mus2 = Level.Clip;
					// Start is read from fixed numbers that the script sets: the camera's left
					// limit at 64.76 and pavel moved to x 41.5.
					started = () => cam.minX == 64.76f && b.pavel.transform.position.x == 41.5f;
					attacks = () => anim.GetBool("attack");
					break;
				case "kong":
					cam.maxX = 12f;
					KongHard k = Kong(boss);
					// With maxX set to 12 above, start shows as minX also reading 12, the border
					// at 11.79 and the gorilla moving upwards.
					started = () => cam.minX == 12f && k.border.transform.position.x == 11.79f && go.GetComponent<Rigidbody2D>().velocity.y > 0f;
					attacks = () => k.state == "charge" || k.state == "special";
					break;
				case "shaman":
					FinalBoss f = Arm<FinalBoss>(boss);
					boss.methodOnDeath = "final";
					f.base1 = new GameObject("base");
					f.smoke = f.castEffect = Level.Prefab("smoke");
					f.obval = Level.Clip;
					f.sh1 = Child(go, "shield1").AddComponent<SpriteRenderer>();
					f.sh2 = Child(go, "shield2").AddComponent<SpriteRenderer>();
					f.head = Child(go, "head", new Vector2(1f, 1f)).GetComponent<BoxCollider2D>();
					f.fireBall = Shot("fireball", 8f);
					attacks = () => f.currentStage > 0 && anim.GetBool("summon");
					AudioSource music = Camera.main.GetComponent<AudioSource>();
					music.Play();
					// Music is started at build so that the end of the fight can be seen as the
					// music stopping.
					ended = () => !music.isPlaying;
					break;
				case "swamp":
					Swamp sw = Make("swamp").AddComponent<Swamp>();
					sw.wasp = Level.Enemy("wasp", new Vector3(-50f, 5f, 0f), 3f).gameObject;
					sw.guardian = go;
					sw.door = Level.Enemy("door", new Vector3(20f, 0.5f, 0f), 3f).gameObject;
					sw.pointer = exit.gameObject;
					sw.gem = new GameObject("gem");
					attacks = () => sw.wasp.GetComponent<Rigidbody2D>().velocity != Vector2.zero;
					// The door must be destroyed, so that it compares equal to null, and the exit
					// must have moved to that fixed spot.
					ended = () => sw.door == null && exit.transform.position == new Vector3(170.55f, 15.63f, 9f);
					break;
			}
		});
		EngineHost.Frame();
		// One frame after the boss is registered, the exit sprite is hidden.
		Assert.False(exit.GetComponent<SpriteRenderer>().enabled);
		Assert.True(EngineHost.RunUntil(started, 1f), "start");
		Assert.True(EngineHost.RunUntil(attacks, 8f), "attack");
		// Checked before the kill, so the unlock can only come from the boss dying.
		Assert.False(Steam_Events.IsUnlocked(ach));
		// 999 exceeds any boss's 40 hit points, so one call kills it; the 0.1 s that follows lets
		// the death handling run.
		boss.TakeDamage(999f, 1f, 0);
		EngineHost.Run(0.1f);
		Assert.True(Steam_Events.IsUnlocked(ach));
		Assert.True(exit.GetComponent<SpriteRenderer>().enabled);
		Assert.True(ended());
	}

	[Fact]
	public void TheArenaReleasesItsStatuesOneAtATimeAndRegistersItsBossWithTheExit()
	{
		// One row per statue, listing the scripts its foe carries besides a box and an Animator.
		// Index 11 also gets dust and fists, as Kong gives the gorilla.
		Type[][] kinds =
		{
			new Type[0], new Type[0], new[] { typeof(DetectAttack) }, new[] { typeof(HoverPlatform) }, new[] { typeof(Boss2) }, new[] { typeof(Jumping) },
			new[] { typeof(DetectAttack) }, new[] { typeof(DetectAttack) }, new[] { typeof(DetectAttack) }, new[] { typeof(DetectAttack) }, new[] { typeof(Jumping) },
			new[] { typeof(Effector), typeof(KongHard) },
		};
		Level.Build(() =>
		{
			Hero(0f, 99f);
			Camera.main.GetComponent<PlayerCamera>().maxX = 0f;
			Camera.main.gameObject.AddComponent<CameraShake>();
			exit.GetComponent<SpriteRenderer>().enabled = false;
			Arena arena = Make("arena").AddComponent<Arena>();
			arena.laga = Make("laga").AddComponent<Light>();
			arena.light2 = Level.Prefab("lightning");
			arena.sonic = Level.Clip;
			// maxHP is never set on these prefabs, so the 10, 30 and 20 asserted later come from
			// the arena or the foes' own scripts.
			arena.enemies = new GameObject[kinds.Length];
			for (int i = 0; i < kinds.Length; i++)
			{
				GameObject foe = Level.Prefab("foe" + i, new[] { typeof(BoxCollider2D), typeof(Animator) }.Concat(kinds[i]).ToArray());
				Level.Script<HitPoints>(foe).ai = true;
				foe.GetComponent<HitPoints>().treas = 0;
				foe.GetComponent<HitPoints>().deathAnim = Level.Prefab("dead");
				if (i == 11)
				{
					foe.GetComponent<Effector>().effects = new GameObject[] { Level.Prefab("dust") };
					Bite(Child(foe, "fists"));
				}
				arena.enemies[i] = Make("statue" + i);
				arena.enemies[i].AddComponent<Statue>().enemy = foe;
				// The statues stand from x -6 to 5, one unit apart and 3 up.
				arena.enemies[i].transform.position = new Vector3(i - 6f, 3f, 0f);
			}
		});
		EngineHost.Run(1f);
		for (int i = 0; i < kinds.Length; i++)
		{
			// Each foe must appear within 1 s of the previous one's death or release.
			Assert.True(EngineHost.RunUntil(() => GameObject.Find("foe" + i + "(Clone)"), 1f), "foe" + i);
			GameObject foe = GameObject.Find("foe" + i + "(Clone)");
			Assert.Equal(i == 4 ? 30f : i == 11 ? 20f : 10f, foe.GetComponent<HitPoints>().maxHP);
			// The dogs (6 to 9) give way after 0.4 s; the others hold the next one back until they die.
			EngineHost.Run(0.6f);
			Assert.Equal(i >= 6 && i <= 9, GameObject.Find("foe" + (i + 1) + "(Clone)") != null);
			// Only foe 11 must be registered, and exit.boss must be the clone itself, not the
			// prefab.
			Assert.Equal(i == 11, exit.boss == foe && exit.bossFight);
			foe.GetComponent<HitPoints>().TakeDamage(999f, 1f, 0);
		}
		EngineHost.Run(0.1f);
		// The exit, hidden at build, must show once the last foe dies.
		Assert.True(exit.GetComponent<SpriteRenderer>().enabled);
	}

	/// <summary>A box on a kinematic body (dynamic with <paramref name="gravity"/> set).</summary>
	static GameObject Body(string tag, Vector3 at, Vector2 size, float gravity = -1f)
	{
		GameObject go = Make(tag, typeof(SpriteRenderer));
		go.tag = tag;
		go.transform.position = at;
		Rigidbody2D rb = go.AddComponent<Rigidbody2D>();
		// Any negative gravity makes the body kinematic. The fall case passes 0, giving a dynamic
		// body with no gravity, so its drop comes from its script.
		rb.isKinematic = gravity < 0f;
		rb.gravityScale = gravity;
		go.AddComponent<BoxCollider2D>().size = size;
		return go;
	}

	[Theory]
	[InlineData("platform")]
	[InlineData("leaf")]
	[InlineData("wind")]
	[InlineData("lava")]
	[InlineData("water")]
	[InlineData("molten")]
	[InlineData("pit")]
	[InlineData("fall")]
	[InlineData("fading")]
	[InlineData("shake")]
	public void LevelMechanicsActOnTheHero(string kind)
	{
		// Counts scene builds: the deadly cases expect 2, the first load plus one reload after the
		// death.
		int loads = 0;
		GameObject thing = null;
		Level.Load("lvl4", () =>
		{
			loads++;
			// At y 2.5 the hero's 1-high box rests exactly on a 0.5-high body centred at 1.75,
			// whose top is at 2.
			Hero(0f, 3f, 2.5f);
			switch (kind)
			{
				case "platform":
					thing = Body("ground", new Vector3(0f, 1.75f, 0f), new Vector2(3f, 0.5f));
					thing.AddComponent<HoverPlatform>().range = new Vector2(4f, 0f);
					thing.GetComponent<HoverPlatform>().time = 2f;
					break;
				case "leaf":
					thing = Body("ground", new Vector3(0f, 1.75f, 0f), new Vector2(3f, 0.5f));
					Leaf leaf = thing.AddComponent<Leaf>();
					leaf.gorizontalForce = 3f;
					leaf.maxX = 10f;
					leaf.leaf = Child(thing, "blade");
					break;
				case "wind":
					thing = Make("wind", typeof(ParticleSystem));
					Wind wind = thing.AddComponent<Wind>();
					wind.player = hero;
					wind.parc = thing.GetComponent<ParticleSystem>();
					wind.leaf = Level.Prefab("windLeaf");
					wind.leaf.GetComponent<Rigidbody2D>().gravityScale = 0f;
					wind.snd = Level.Clip;
					break;
				case "lava":
					// The lava spans y -3 to -1, below the floor top, so at the start it does not
					// touch the hero.
					thing = Body("lava", new Vector3(0f, -2f, 0f), new Vector2(10f, 2f));
					thing.GetComponent<BoxCollider2D>().isTrigger = true;
					Level.Script<Lava>(thing);
					break;
				case "water":
				case "pit":
				case "molten":
					Level.Script<WaterDestroy>(hero);
					// A pit uses the tag "fall" and molten uses "lava"; the 2 x 1 body at (0, 0.5)
					// lies below the hero as he drops from 2.5.
					thing = Body(kind == "pit" ? "fall" : kind == "molten" ? "lava" : "water", new Vector3(0f, 0.5f, 0f), new Vector2(2f, 1f));
					break;
				case "fall":
					thing = Body("ground", new Vector3(0f, 1.75f, 0f), new Vector2(3f, 0.5f), 0f);
					Level.Script<Activation>(thing).type = "fall";
					break;
				case "fading":
					thing = Make("bush", typeof(SpriteRenderer), typeof(Fading));
					thing.transform.position = new Vector3(0f, 2f, 0f);
					thing.AddComponent<BoxCollider2D>().isTrigger = true;
					// The 3 x 3 trigger at (0, 2) covers the hero.
					thing.GetComponent<BoxCollider2D>().size = new Vector2(3f, 3f);
					break;
				case "shake":
					thing = Camera.main.gameObject;
					thing.AddComponent<CameraShake>().shakeDuration = 0.5f;
					break;
			}
		});
		EngineHost.Run(0.2f);
		Vector3 start = thing.transform.position;
		float x0 = hero.transform.position.x;
		switch (kind)
		{
			case "platform":
			case "leaf":
				EngineHost.Press(KeyCode.D);
				EngineHost.Frame();
				// x0 is taken again after the press frame, so only the following second is
				// compared: the hero's shift must match the platform's within 0.2.
				x0 = hero.transform.position.x;
				EngineHost.Run(1f);
				Assert.True(thing.transform.position.x > start.x + 1.5f, kind + " did not move");
				Assert.Equal(thing.transform.position.x - start.x, hero.transform.position.x - x0, 0.2);
				break;
			case "wind":
				// Time since the build: calm through 4.9 s (0.2 + 4.7), blowing by 5.9 s, and calm
				// again by 10.4 s.
				EngineHost.Run(4.7f);
				Assert.Equal(x0, hero.transform.position.x, 2);
				EngineHost.Run(1f);
				Assert.True(hero.GetComponent<PlatformerController>().wind.x > 0f && thing.GetComponent<ParticleSystem>().isPlaying);
				Assert.True(hero.transform.position.x > x0 + 1f);
				Assert.NotNull(GameObject.Find("windLeaf(Clone)"));
				EngineHost.Run(4.5f);
				Assert.Equal(Vector2.zero, hero.GetComponent<PlatformerController>().wind);
				break;
			case "lava":
			case "water":
			case "pit":
			case "molten":
				// The hero object must be destroyed and one death counted; 1.3 s later the scene
				// must have been built a second time.
				Assert.True(EngineHost.RunUntil(() => hero == null, 3f), kind + " spared the hero");
				Assert.Equal(1, PlayerPrefs.GetInt("deathcount"));
				EngineHost.Run(1.3f);
				Assert.Equal(2, loads);
				break;
			case "fall":
				EngineHost.Run(0.1f);
				// 0.1 s after the start the platform still holds its height to 1 decimal; 1 s
				// later it has dropped below 0.5.
				Assert.Equal(start.y, thing.transform.position.y, 1);
				EngineHost.Run(1f);
				Assert.True(thing.transform.position.y < 0.5f);
				break;
			case "fading":
				EngineHost.Run(0.4f);
				Assert.Equal(0f, thing.GetComponent<SpriteRenderer>().color.a);
				// Moving the hero out of the bush must bring its alpha back to 1 within 0.4 s.
				hero.transform.position = new Vector3(10f, 0.5f, 0f);
				EngineHost.Run(0.4f);
				Assert.Equal(1f, thing.GetComponent<SpriteRenderer>().color.a);
				break;
			case "shake":
				// During the 0.5 s shake the camera is off the hero; 0.6 s after the build it is
				// back on him.
				Assert.NotEqual(new Vector2(hero.transform.position.x, hero.transform.position.y), (Vector2)thing.transform.position);
				EngineHost.Run(0.4f);
				Assert.Equal(new Vector2(hero.transform.position.x, hero.transform.position.y), (Vector2)thing.transform.position);
				break;
		}
	}

	[Fact]
	public void EnemyShotsPassOtherEnemiesAndBreakOnTheHeroOnce()
	{
		HitPoints foe = null;
		Level.Build(() =>
		{
			Hero(0f);
			foe = Level.Enemy("statue", new Vector3(3f, 0.5f, 0f), 3f);
		});
		GameObject shot = Shot("bolt");
		shot.GetComponent<Bullets>().deathPrefab = Level.Prefab("sparks");
		// Moving left at 6 from x 6, the bolt passes the foe at x 3 after 0.5 s and reaches the
		// hero at x 0 after 1 s.
		shot = UnityEngine.Object.Instantiate(shot, new Vector3(6f, 0.5f, 0f), Quaternion.identity);
		shot.GetComponent<Rigidbody2D>().velocity = new Vector2(-6f, 0f);
		EngineHost.Run(1.5f);
		Assert.Equal(3f, foe.currentHP);
		Assert.Equal(2f, heroHp.currentHP);
		Assert.Null(GameObject.Find("bolt(Clone)"));
		Assert.True(GameObject.Find("sparks(Clone)").transform.position.x < 1f);

		// Under mutator 3 a dodgeable shot passes the enemy and the hero who stands still.
		PlayerPrefs.SetInt("mutator", 3);
		GameObject dart = Shot("dart");
		// Both flags are set true by one chained assignment.
		dart.GetComponent<Bullets>().onEnter = dart.GetComponent<Bullets>().dodgeable = true;
		UnityEngine.Object.Instantiate(dart, new Vector3(6f, 0.5f, 0f), Quaternion.identity).GetComponent<Rigidbody2D>().velocity = new Vector2(-6f, 0f);
		EngineHost.Run(1.5f);
		Assert.Equal(3f, foe.currentHP);
		Assert.Equal(2f, heroHp.currentHP);
		// Unstopped for 1.5 s at -6, the dart would reach 6 - 9 = -3, past -2.
		Assert.True(GameObject.Find("dart(Clone)").transform.position.x < -2f);
	}

	[Fact]
	public void ASolidShotHurtsTheEnemyThatOwnsThePartItHits()
	{
		HitPoints foe = null;
		Level.Build(() =>
		{
			// The hero stands far away at -10, so only the foe can be hit.
			Hero(-10f);
			foe = Level.Enemy("crab", new Vector3(3f, 0.5f, 0f), 3f);
			foe.teg = "player_bullets";
			// With the body's own box off, only the shell child at layer 15 can take the hit; the
			// foe takes damage from player_bullets.
			foe.GetComponent<BoxCollider2D>().enabled = false;
			GameObject shell = Child(foe.gameObject, "shell");
			shell.layer = 15;
			shell.AddComponent<BoxCollider2D>();
		});
		GameObject shot = Shot("pebble");
		shot.tag = "player_bullets";
		// A solid, non-trigger shot with isCollision set, moving right at 6 from x 0, reaches the
		// shell around x 3 after about 0.5 s.
		shot.GetComponent<BoxCollider2D>().isTrigger = false;
		shot.GetComponent<Bullets>().isCollision = true;
		shot = UnityEngine.Object.Instantiate(shot, new Vector3(0f, 0.5f, 0f), Quaternion.identity);
		shot.GetComponent<Rigidbody2D>().velocity = new Vector2(6f, 0f);
		EngineHost.Run(1f);
		Assert.Equal(2f, foe.currentHP);
		Assert.Null(GameObject.Find("pebble(Clone)"));
	}

	[Fact]
	public void TheGraveIsGoneWithItsAmuletElseItsGhostsKeepComingBackNearTheHero()
	{
		GraveWraith grave = null;
		// With consAv5 at 1, the grave, its amulet and any ghost must be gone once the hero
		// reaches it.
		PlayerPrefs.SetInt("consAv5", 1);
		Level.Load("lvl4", () =>
		{
			Hero(0f, 99f);
			grave = Grave(Level.Enemy("grave", new Vector3(10f, 0.5f, 0f), 3f));
		});
		EngineHost.Run(0.1f);
		hero.transform.position = new Vector3(10f, 0.5f, 0f);
		EngineHost.Run(0.5f);
		Assert.True(grave == null && GameObject.Find("amulet") == null && GameObject.Find("ghost(Clone)") == null);

		PlayerPrefs.SetInt("consAv5", 0);
		// The reload runs Level.Load's build again, which reassigns hero, exit and grave.
		EngineHost.LoadScene("lvl4");
		EngineHost.Run(0.1f);
		hero.transform.position = new Vector3(10f, 0.5f, 0f);
		EngineHost.Run(0.1f);
		Assert.True(exit.unlocked);
		Assert.Null(GameObject.Find("amulet"));
		GameObject first = GameObject.Find("ghost(Clone)");
		EngineHost.Run(8f);
		// After 8 s the first ghost is gone and a poof clone exists; the next ghost must come
		// within 5.1 s, 0.5 to 4 units to the side and exactly 2 above or below.
		Assert.True(first == null && GameObject.Find("poof(Clone)"));
		Assert.True(EngineHost.RunUntil(() => GameObject.Find("ghost(Clone)"), 5.1f));
		Vector3 gap = GameObject.Find("ghost(Clone)").transform.position - hero.transform.position;
		Assert.InRange(Mathf.Abs(gap.x), 0.5f, 4f);
		Assert.Equal(2f, Mathf.Abs(gap.y), 3);
	}

	[Fact]
	public void TheGorillaRetreatsHarmlessWhenItsHitPointsFallToTheThreshold()
	{
		KongHard k = null;
		Level.Build(() =>
		{
			Hero(10f, 99f);
			Camera.main.GetComponent<PlayerCamera>().maxX = 12f;
			Camera.main.gameObject.AddComponent<CameraShake>();
			k = Kong(Level.Enemy("kong", new Vector3(12f, 0.5f, 0f), 40f));
			// 8 damage takes the gorilla from 40 down to this threshold of 32.
			k.thresh = 32f;
		});
		Assert.True(EngineHost.RunUntil(() => k.state == "idle", 6f));
		k.GetComponent<HitPoints>().TakeDamage(8f, 1f, 0);
		EngineHost.Frame();
		Assert.Equal(0f, k.GetComponentInChildren<Bullets>().damage);
		// The x speed scales the distance to x 15.2 by 1.15: from x 12, (15.2 - 12) * 1.15 = 3.68,
		// with 20 up.
		Assert.Equal(new Vector2((15.2f - k.transform.position.x) * 1.15f, 20f), k.GetComponent<Rigidbody2D>().velocity);
		Assert.True(k.transform.localScale.x < 0f);
		// After the retreat the threshold has moved from 32 to 24.
		Assert.Equal(24f, k.thresh);
	}

	[Fact]
	public void SteppingOffAMovingPlatformDropsItsSpeed()
	{
		GameObject platform = null;
		Level.Build(() =>
		{
			Hero(0f, 3f, 2.5f);
			platform = Body("ground", new Vector3(0f, 1.75f, 0f), new Vector2(3f, 0.5f));
			platform.AddComponent<HoverPlatform>().range = new Vector2(4f, 0f);
			platform.GetComponent<HoverPlatform>().time = 2f;
		});
		EngineHost.Run(0.5f);
		// A range of 4 covered over a time of 2 gives 4 / 2 = 2 per second, passed to the hero
		// while he stands on the platform.
		Assert.Equal(2f, hero.GetComponent<PlatformerController>().addSpeed.x);
		hero.transform.position = new Vector3(-5f, 0.5f, 0f);
		EngineHost.Run(0.2f);
		float x = hero.transform.position.x;
		// After 0.2 s to settle off the platform at x -5, the hero must not drift during the next
		// 0.5 s.
		EngineHost.Run(0.5f);
		Assert.Equal(Vector2.zero, hero.GetComponent<PlatformerController>().addSpeed);
		Assert.Equal(x, hero.transform.position.x, 3);
	}

	[Fact]
	public void LavaWaitsForItsCue()
	{
		Rigidbody2D lava = null, flood = null;
		Level.Build(() =>
		{
			Hero(0f);
			lava = Body("lava", new Vector3(80f, -5f, 0f), new Vector2(4f, 1f)).GetComponent<Rigidbody2D>();
			Level.Script<Lava>(lava.gameObject).setup = true;
			flood = Body("lava", new Vector3(-40f, -5f, 0f), new Vector2(4f, 1f)).GetComponent<Rigidbody2D>();
			exit.lava = flood.gameObject;
		});
		// Neither lava moves through 27.3 s; the flood is rising at 0.3 by 27.8 s.
		EngineHost.Run(27.3f);
		Assert.Equal(Vector2.zero, lava.velocity);
		Assert.Equal(Vector2.zero, flood.velocity);
		EngineHost.Run(0.5f);
		Assert.Equal(new Vector2(0f, 0.3f), flood.velocity);
		hero.transform.position = new Vector3(77f, 0.5f, 0f);
		EngineHost.Frame();
		// The lava with setup set starts rising at 1.75 within one frame of the hero coming within
		// 3 units of it.
		Assert.Equal(new Vector2(0f, 1.75f), lava.velocity);
	}

	/// <summary>A grave that calls up a shooting ghost (type 1) when the hero touches it.</summary>
	GraveWraith Grave(HitPoints foe)
	{
		foe.GetComponent<BoxCollider2D>().isTrigger = true;
		// The 8 x 2 trigger reaches 4 units to each side: at x 3 it spans -1 to 7 and covers the
		// hero at x 0.
		foe.GetComponent<BoxCollider2D>().size = new Vector2(8f, 2f);
		GraveWraith grave = Arm<GraveWraith>(foe);
		grave.player = hero;
		grave.poof = Level.Prefab("poof");
		grave.amulet = new GameObject("amulet");
		grave.sound = Level.Clip;
		// The ghost prefab also gets a SpriteRenderer and Rigidbody2D from Level.Prefab; its
		// gravity is turned off below.
		grave.ghost = Level.Prefab("ghost", typeof(Animator), typeof(MiniGhost), typeof(DetectAttack));
		grave.ghost.GetComponent<Rigidbody2D>().gravityScale = 0f;
		MiniGhost ghost = grave.ghost.GetComponent<MiniGhost>();
		ghost.type = 1;
		ghost.poof = grave.poof;
		ghost.bullet = Shot("orb");
		ghost.spawner = grave.ghost;
		return grave;
	}

	static KongHard Kong(HitPoints boss)
	{
		GameObject go = boss.gameObject;
		// Dynamic, so the gorilla can be moved by velocity, as the checks on its upward speed and
		// retreat expect.
		go.GetComponent<Rigidbody2D>().isKinematic = false;
		go.AddComponent<Effector>().effects = new GameObject[] { Level.Prefab("dust") };
		KongHard k = Arm<KongHard>(boss);
		k.cam = Camera.main.gameObject;
		k.border = new GameObject("border");
		k.chargeSpeed = 6f;
		Bite(Child(go, "fists"));
		return k;
	}

	static bool Hit(GameObject go, string method, object argument = null)
	{
		// Always returns true, so it can sit in an && chain; the event runs only when the terms
		// before it are true.
		Level.Event(go, method, argument);
		return true;
	}
}
