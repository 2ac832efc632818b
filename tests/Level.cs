using System;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The host's part for a level scene, built as the level scripts expect: the main camera with
/// PlayerCamera, the hero "player" with its scripts and the children they look up, solid ground on
/// GroundLayer, the exit "pointer" with GameLogic, and enemies (HitPoints ai) on EnemyLayer.
/// Call the builders inside Build (or Load), so that fields are set before Awake, as a scene load.
/// The hero's box is 0.6 x 1 around its position: on a floor whose top is y 0 it stands at y 0.5.
/// Script adds a script as a scene holds it (null strings empty); Event plays an animation event
/// (MeleeAttack.Damage, Consumables.SpawnCons/Banana/ConsAnimationRefresh).
/// </summary>
public static class Level
{
	public const int GroundLayer = 8, EnemyLayer = 9;

	/// <summary>A sound for every clip field a script plays (CustomAudio needs a clip).</summary>
	public static AudioClip Clip
	{
		get { return Resources.Load<AudioClip>("writing"); }
	}

	public static void Build(Action build)
	{
		EngineHost.AddLayer("bullet_detector", 10);
		EngineHost.Build(build);
	}

	/// <summary>Loads the scene <paramref name="name"/> now, built by <paramref name="build"/>, and
	/// builds it again on each later load of that name (a reload); a later Load replaces it.</summary>
	public static void Load(string name, Action build)
	{
		EngineHost.AddLayer("bullet_detector", 10);
		UnityEngine.SceneManagement.SceneManager.sceneLoaded -= loaded;
		loaded = delegate(UnityEngine.SceneManagement.Scene s, UnityEngine.SceneManagement.LoadSceneMode m)
		{
			if (s.name == name)
			{
				build();
			}
		};
		UnityEngine.SceneManagement.SceneManager.sceneLoaded += loaded;
		EngineHost.LoadScene(name);
	}

	static UnityEngine.Events.UnityAction<UnityEngine.SceneManagement.Scene, UnityEngine.SceneManagement.LoadSceneMode> loaded;

	/// <summary>A prefab (no part of the scene) with a SpriteRenderer, a Rigidbody2D and the given
	/// components.</summary>
	public static GameObject Prefab(string name, params Type[] components)
	{
		GameObject go = EngineHost.Prefab(name);
		go.AddComponent<SpriteRenderer>();
		go.AddComponent<Rigidbody2D>();
		foreach (Type t in components)
		{
			go.AddComponent(t);
		}
		return go;
	}

	/// <summary>The main camera with PlayerCamera, its screen masked (1) until it fades in.</summary>
	public static PlayerCamera Camera()
	{
		PlayerCamera cam = Script<PlayerCamera>(global::Scene.MainCamera());
		cam.skin = global::Scene.Skin();
		cam.GetComponent<ScreenTransitionImageEffect>().maskValue = 1f;
		return cam;
	}

	/// <summary>A solid box tagged "ground" on GroundLayer.</summary>
	public static GameObject Ground(Vector3 center, Vector2 size)
	{
		GameObject go = new GameObject("ground");
		go.tag = "ground";
		go.layer = GroundLayer;
		go.transform.position = center;
		go.AddComponent<BoxCollider2D>().size = size;
		return go;
	}

	/// <summary>A floor 200 wide with its top at y 0.</summary>
	public static GameObject Floor()
	{
		return Ground(new Vector3(0f, -0.5f, 0f), new Vector2(200f, 1f));
	}

	/// <summary>Adds a script with its null public strings made empty, as Unity's serializer
	/// gives them in a scene.</summary>
	public static T Script<T>(GameObject go) where T : MonoBehaviour
	{
		T script = go.AddComponent<T>();
		foreach (FieldInfo f in typeof(T).GetFields())
		{
			if (f.FieldType == typeof(string) && f.GetValue(script) == null)
			{
				f.SetValue(script, string.Empty);
			}
		}
		return script;
	}

	static GameObject Child(GameObject parent, string name, Vector3 local, params Type[] components)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent.transform);
		go.transform.localPosition = local;
		foreach (Type t in components)
		{
			go.AddComponent(t);
		}
		return go;
	}

	/// <summary>The hero: PlatformerController, HitPoints (3 hit points), Consumables, MeleeAttack,
	/// Interface and Effector, with the children "groundCheck" (GroundCheck at the feet), "spawner"
	/// (where attacks and throws come from, 0.6 ahead), "shield", "parich" (the glider, also the
	/// parachute), "fire1", "fire2", "spikedBoots", "redEffect" and "windsteps".</summary>
	public static GameObject Player(Vector3 at)
	{
		GameObject p = new GameObject("player");
		p.tag = "player";
		p.transform.position = at;
		p.AddComponent<Rigidbody2D>();
		p.AddComponent<BoxCollider2D>().size = new Vector2(0.6f, 1f);
		p.AddComponent<SpriteRenderer>();
		p.AddComponent<Animator>();
		p.AddComponent<AudioSource>();
		Script<Effector>(p).effects = new GameObject[] { Prefab("dust") };

		GameObject feet = Child(p, "groundCheck", new Vector3(0f, -0.45f, 0f), typeof(GroundCheck), typeof(BoxCollider2D));
		feet.GetComponent<BoxCollider2D>().isTrigger = true;
		feet.GetComponent<BoxCollider2D>().size = new Vector2(0.5f, 0.1f);
		GroundCheck gc = feet.GetComponent<GroundCheck>();
		gc.ground = 1 << GroundLayer;
		gc.groundSound = gc.headSound = Clip;
		GameObject spawner = Child(p, "spawner", new Vector3(0.6f, 0f, 0f));
		GameObject parich = Child(p, "parich", Vector3.zero, typeof(SpriteRenderer), typeof(Animator));
		parich.GetComponent<SpriteRenderer>().enabled = false;
		Child(p, "shield", Vector3.zero, typeof(SpriteRenderer));

		PlatformerController pc = Script<PlatformerController>(p);
		pc.maxSpeed = 4f;
		pc.jumpForce = 12f;
		pc.diagGround = 1 << GroundLayer;
		pc.jumpSound = pc.djumpSound = Clip;
		pc.steps = new AudioClip[] { Clip, Clip };
		pc.parich = parich.GetComponent<SpriteRenderer>();
		pc.fire1 = Child(p, "fire1", Vector3.zero, typeof(SpriteRenderer));
		pc.fire2 = Child(p, "fire2", Vector3.zero, typeof(SpriteRenderer));
		pc.spikedBoots = Child(p, "spikedBoots", new Vector3(0f, -0.4f, 0f), typeof(BoxCollider2D)).GetComponent<BoxCollider2D>();
		pc.spikedBoots.isTrigger = true;
		pc.windsteps = Child(p, "windsteps", Vector3.zero);

		HitPoints hp = Script<HitPoints>(p);
		hp.maxHP = 3f;
		hp.treas = 0;
		hp.hurtSound = Clip;
		hp.deathAnim = Prefab("heroDeath");
		hp.healEffect = Prefab("heal");

		Consumables cons = Script<Consumables>(p);
		cons.icons = new Texture2D[8];
		cons.spawner = spawner;
		cons.banana = Prefab("banana");
		cons.amulet = Clip;
		cons.parachute = parich;
		cons.skin = global::Scene.Skin();

		MeleeAttack melee = Script<MeleeAttack>(p);
		melee.spawner = spawner;
		melee.layerid = 1 << EnemyLayer;
		melee.redEffect = Child(p, "redEffect", Vector3.zero, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
		melee.skin = global::Scene.Skin();

		Script<Interface>(p).skin = global::Scene.Skin();
		return p;
	}

	/// <summary>The level exit "pointer": GameLogic for <paramref name="lvlName"/> (next level
	/// "5", target time 60 s), a sprite and a 1 x 2 trigger.</summary>
	public static GameLogic Pointer(string lvlName, Vector3 at)
	{
		GameObject go = new GameObject("pointer");
		go.transform.position = at;
		go.AddComponent<SpriteRenderer>();
		BoxCollider2D box = go.AddComponent<BoxCollider2D>();
		box.isTrigger = true;
		box.size = new Vector2(1f, 2f);
		GameLogic logic = Script<GameLogic>(go);
		logic.lvlName = lvlName;
		logic.nextLvl = "5";
		logic.time = 60f;
		logic.skin = global::Scene.Skin();
		logic.poof = Prefab("poof");
		return logic;
	}

	/// <summary>An enemy on EnemyLayer: HitPoints ai with <paramref name="hp"/> hit points and a
	/// death sprite prefab, a 1 x 1 box, a sprite, an Animator and a kinematic Rigidbody2D (set
	/// isKinematic false for one that falls).</summary>
	public static HitPoints Enemy(string name, Vector3 at, float hp)
	{
		GameObject go = new GameObject(name);
		go.layer = EnemyLayer;
		go.transform.position = at;
		go.AddComponent<Rigidbody2D>().isKinematic = true;
		go.AddComponent<BoxCollider2D>();
		go.AddComponent<SpriteRenderer>();
		go.AddComponent<Animator>();
		HitPoints h = Script<HitPoints>(go);
		h.ai = true;
		h.maxHP = hp;
		h.treas = 0;
		h.deathAnim = Prefab(name + "Death");
		return h;
	}

	/// <summary>An animation event: calls the named method, with its argument if it takes one, on
	/// every script of the object, as the Animator does.</summary>
	public static void Event(GameObject go, string method, object argument = null)
	{
		foreach (MonoBehaviour b in go.GetComponentsInChildren<MonoBehaviour>())
		{
			MethodInfo m = b.gameObject != go ? null : b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m != null)
			{
				m.Invoke(b, m.GetParameters().Length == 1 ? new object[] { argument } : null);
			}
		}
	}
}
