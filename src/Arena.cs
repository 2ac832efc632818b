/*
 * Runs a fixed sequence of arena waves. While no mob is tracked, Update starts the next wave with
 * a lightning flash, and 0.1 s later Pubg spawns the mob from the Statue at enemies[count]. Pubg
 * then sets the mob's health, scale and behavior by wave number, with separate tables for normal
 * and hard mode. A wave ends when the tracked mob is destroyed, or earlier when Woid drops the
 * reference on a timer so that the next wave overlaps it. The cd flag, cleared by Kog2, spaces the
 * waves and covers the gap between Kagich and Pubg.
 */
using UnityEngine;

public class Arena : MonoBehaviour
{
	/// <summary>
	/// The mob of the current wave; null, including a destroyed Unity object, lets Update start the
	/// next wave.
	/// </summary>
	private GameObject current; // текущий спавн
	public GameObject[] enemies; // список спавна
	/// <summary>
	/// Index of the next wave into enemies and into the switch cases below; it grows by one per
	/// Pubg.
	/// </summary>
	private int count; // текущий спавн
	public bool hard; // хард режим
	public GameObject light2; // молния под мобом
	public AudioClip sonic;
    public Light laga;
	/// <summary>
	/// Starts true so that no wave begins during the first second; Start clears it through Kog2.
	/// </summary>
	private bool cd = true;

	void Start()
	{
		Invoke("Kog2", 1f);
	}

	void Kog2()
	{
		cd = false;
	}

	// спавним и настраиваем моба
	void Kagich()
	{
        // The light goes on here and off at the end of Pubg, a flash of about 0.1 s.
        laga.enabled=true;
		// рандомим с какой стороны спавнить молнию
		int rand = UnityEngine.Random.Range(0, 10);
		// спавним молнию
		if (rand > 5)
			Instantiate(light2, enemies[count].transform.position + new Vector3(-1.5f, 6.6f, 0f), Quaternion.identity);
		else
		{
			// Values 0 to 5 of Range(0, 10), 6 in 10, put the bolt 1.5 to the right of the spawn,
			// and the next line mirrors it by negating its x scale.
			GameObject lightning = Instantiate(light2, enemies[count].transform.position + new Vector3(1.5f, 6.6f, 0f), Quaternion.identity);
			lightning.transform.localScale = new Vector3(lightning.transform.localScale.x * -1, lightning.transform.localScale.y, 1);
		}
		// звук молнии
		CustomAudio.PlayClipAt(sonic, enemies[count].transform.position, 1f);
		// спавним моба через 0.1 сек
		Invoke("Pubg", 0.1f);
	}

	// спавним моба и настраиваем его
	void Pubg()
	{
		// спавним
		CancelInvoke("Woid");
		// Statue.Spawn returns the new mob; the CancelInvoke just before stops a Woid left over
		// from the previous wave from clearing this new reference.
		current = enemies[count].GetComponent<Statue>().Spawn();
		// настройки нормала
		if (hard == false)
		{
			// Normal table: the cases follow the order of enemies, a negative x scale mirrors the
			// mob, and counts without a case keep the prefab's settings.
			switch (count)
			{
			case 0: // статуя кьюб
				current.GetComponent<HitPoints>().maxHP = 10;
				current.transform.localScale = new Vector3(4,4,1);
				break;
			case 1: // гладиатор паталок
				current.GetComponent<HitPoints>().maxHP = 10;
				current.transform.localScale = new Vector3(3,3,1);
				break;
			case 2: // пес-хунт2
				current.GetComponent<HitPoints>().maxHP = 10;
				current.transform.localScale = new Vector3(2,2,1);
				// The hound-style waves share these DetectAttack settings (attack delay, cstm,
				// right and a 20-unit range) and differ mainly in the delay.
				current.GetComponent<DetectAttack>().timeBeforeAttack = 0.3f;
				current.GetComponent<DetectAttack>().cstm = 1f;
				current.GetComponent<DetectAttack>().right = true;
				current.GetComponent<DetectAttack>().range = 20f;
				break;
			case 3: // кочующие платформы
				current.GetComponent<HitPoints>().maxHP = 10;
				current.transform.localScale = new Vector3(-2.5f,2.5f,1);
				// HoverPlatform gets its move time, wait time and an 11-unit horizontal range.
				current.GetComponent<HoverPlatform>().time = 1.5f;
				current.GetComponent<HoverPlatform>().waitTime = 0.1f;
				current.GetComponent<HoverPlatform>().range = new Vector2(11f,0);
				break;
			case 4: // скарлет
				current.GetComponent<HitPoints>().maxHP = 30;
				current.transform.localScale = new Vector3(4.2f,4.2f,1);
				current.GetComponent<Boss2>().thresh = 30;
				// Writes by index, so Boss2's jumpPoints must already hold at least three entries.
				current.GetComponent<Boss2>().jumpPoints[0] = new Vector2(-14.5f, 5.57f);
				current.GetComponent<Boss2>().jumpPoints[1] = new Vector2(-5.4f, 5.57f);
				current.GetComponent<Boss2>().jumpPoints[2] = new Vector2(-2.4f, 5.57f);
				// The player is looked up by object name on each spawn.
				current.GetComponent<Boss2>().target = GameObject.Find("player");
				break;
			case 5: // летающий кьюб
				current.GetComponent<HitPoints>().maxHP = 10;
				current.transform.localScale = new Vector3(-3,3,1);
				current.GetComponent<Jumping>().speed = new Vector2(-8f,5f);
				break;
			case 6: // пес-хунт3
				current.GetComponent<HitPoints>().maxHP = 10;
				current.transform.localScale = new Vector3(2,2,1);
				current.GetComponent<DetectAttack>().timeBeforeAttack = 0.2f;
				current.GetComponent<DetectAttack>().cstm = 0.9f;
				current.GetComponent<DetectAttack>().right = true;
				current.GetComponent<DetectAttack>().range = 20f;
				// Woid after 0.4 s releases the reference, so the next wave starts while this mob
				// may still be alive.
				Invoke("Woid", 0.4f);
				break;
			case 7: // пес-хант4
				current.GetComponent<HitPoints>().maxHP = 10;
				current.transform.localScale = new Vector3(-2,2,1);
				current.GetComponent<DetectAttack>().timeBeforeAttack = 0.4f;
				current.GetComponent<DetectAttack>().cstm = 0.9f;
				current.GetComponent<DetectAttack>().range = 20f;
				Invoke("Woid", 0.4f);
				break;
			case 8: // разгневанный лама
				current.GetComponent<HitPoints>().maxHP = 10;
				current.transform.localScale = new Vector3(-2,2,1);
				current.GetComponent<DetectAttack>().timeBeforeAttack = 0.4f;
				current.GetComponent<DetectAttack>().cstm = 0.9f;
				current.GetComponent<DetectAttack>().range = 20f;
				Invoke("Woid", 0.4f);
				break;
			case 9: // сменяющиеся платформы
				current.GetComponent<HitPoints>().maxHP = 10;
				current.transform.localScale = new Vector3(-2,2,1);
				current.GetComponent<DetectAttack>().timeBeforeAttack = 0.5f;
				current.GetComponent<DetectAttack>().cstm = 0.9f;
				current.GetComponent<DetectAttack>().range = 20f;
				Invoke("Woid", 0.4f);
				break;
			case 10: // летающий черепасунь
				current.GetComponent<HitPoints>().maxHP = 10;
				current.transform.localScale = new Vector3(-3,3,1);
				current.GetComponent<Jumping>().speed = new Vector2(-6f,9f);
				break;
			case 11: // спанж
				current.transform.localScale = new Vector3(-4.6f,4.6f,1);
				current.GetComponent<HitPoints>().maxHP = 20;
				current.GetComponent<KongHard>().boss2 = true;
				current.GetComponent<KongHard>().thresh = 12;
				current.GetComponent<KongHard>().cam = Camera.main.gameObject;
				// The last normal wave is registered as the boss with the GameLogic on the pointer
				// object, and bossFight is set.
				GameObject.Find("pointer").GetComponent<GameLogic>().boss = current;
				GameObject.Find("pointer").GetComponent<GameLogic>().bossFight = true; 
				break;
			default:
				break;
			}
		}
		else
		{
			// Hard table: 17 waves with their own mobs and values.
			switch (count)
			{
			case 0: // платформы 3
				current.GetComponent<HitPoints>().maxHP = 8;
				current.transform.localScale = new Vector3(1.96266f,1.96266f,1);
				current.GetComponent<HoverPlatform>().time = 3;
				current.GetComponent<HoverPlatform>().waitTime = 0.1f;
				current.GetComponent<HoverPlatform>().range = new Vector2(-11.5f,0);
				// Here Woid waits 1.2 s, longer than the 0.1 s used by the later hard waves.
				Invoke("Woid", 1.2f);
				break;
			case 1: // платформы 2
				current.GetComponent<HitPoints>().maxHP = 8;
				current.transform.localScale = new Vector3(-1.96266f,1.96266f,1);
				current.GetComponent<HoverPlatform>().time = 2;
				current.GetComponent<HoverPlatform>().waitTime = 0.1f;
				current.GetComponent<HoverPlatform>().range = new Vector2(11.5f,0);
				break;
			case 2: // платформы 1
				current.GetComponent<HitPoints>().maxHP = 8;
				current.transform.localScale = new Vector3(-1.96266f,1.96266f,1);
				current.GetComponent<HoverPlatform>().time = 1;
				current.GetComponent<HoverPlatform>().waitTime = 0.1f;
				current.GetComponent<HoverPlatform>().range = new Vector2(4.5f,0);
				break;
			case 3: // спанж
				current.transform.localScale = new Vector3(-4.2f,4.2f,1);
				current.GetComponent<HitPoints>().maxHP = 20;
				current.GetComponent<KongHard>().boss2 = true;
				current.GetComponent<KongHard>().thresh = 12;
				current.GetComponent<KongHard>().cam = Camera.main.gameObject;
				break;
			case 4: // кельпи
				current.GetComponent<HitPoints>().maxHP = 10;
				current.transform.localScale = new Vector3(2,2,1);
				current.GetComponent<DetectAttack>().timeBeforeAttack = 0.1f;
				current.GetComponent<DetectAttack>().cstm = 0.9f;
				current.GetComponent<DetectAttack>().range = 20f;
				Invoke("Woid", 0.1f);
				break;
			case 5: // кьюб 5
				current.GetComponent<HitPoints>().maxHP = 10;
				current.transform.localScale = new Vector3(2,2,1);
				current.GetComponent<DetectAttack>().timeBeforeAttack = 0.3f;
				current.GetComponent<DetectAttack>().cstm = 0.9f;
				current.GetComponent<DetectAttack>().right = true;
				current.GetComponent<DetectAttack>().range = 20f;
				Invoke("Woid", 0.1f);
				break;
			case 6: // кьюб 6
				current.GetComponent<HitPoints>().maxHP = 10;
				current.transform.localScale = new Vector3(2,2,1);
				current.GetComponent<DetectAttack>().timeBeforeAttack = 0.6f;
				current.GetComponent<DetectAttack>().cstm = 0.9f;
				current.GetComponent<DetectAttack>().right = true;
				current.GetComponent<DetectAttack>().range = 20f;
				Invoke("Woid", 0.1f);
				break;
			case 7: // кьюб 7
				current.GetComponent<HitPoints>().maxHP = 10;
				current.transform.localScale = new Vector3(2,2,1);
				current.GetComponent<DetectAttack>().timeBeforeAttack = 0.2f;
				current.GetComponent<DetectAttack>().cstm = 0.9f;
				current.GetComponent<DetectAttack>().range = 20f;
				Invoke("Woid", 0.1f);
				break;
			case 8: // платформы 4
				current.GetComponent<HitPoints>().maxHP = 8;
				current.transform.localScale = new Vector3(-1.96266f,1.96266f,1);
				current.GetComponent<HoverPlatform>().time = 2;
				current.GetComponent<HoverPlatform>().waitTime = 0.1f;
				current.GetComponent<HoverPlatform>().range = new Vector2(10.5f,0);
				Invoke("Woid", 0.1f);
				break;
			case 9: // платформы 5
				current.GetComponent<HitPoints>().maxHP = 8;
				current.transform.localScale = new Vector3(-1.96266f,1.96266f,1);
				current.GetComponent<HoverPlatform>().time = 3;
				current.GetComponent<HoverPlatform>().waitTime = 0.5f;
				current.GetComponent<HoverPlatform>().range = new Vector2(3,0);
				break;
			case 10: // скарлет
				current.GetComponent<HitPoints>().maxHP = 30;
				current.transform.localScale = new Vector3(4.2f,4.2f,1);
				current.GetComponent<Boss2>().thresh = 30;
				current.GetComponent<Boss2>().jumpPoints[0] = new Vector2(-14.5f, 5.57f);
				current.GetComponent<Boss2>().jumpPoints[1] = new Vector2(-5.4f, 5.57f);
				current.GetComponent<Boss2>().jumpPoints[2] = new Vector2(-2.4f, 5.57f);
				current.GetComponent<Boss2>().target = GameObject.Find("player");
				break;
			case 11: // платформа 6
				current.GetComponent<HitPoints>().maxHP = 8;
				current.transform.localScale = new Vector3(1.96266f,1.96266f,1);
				current.GetComponent<HoverPlatform>().time = 3;
				current.GetComponent<HoverPlatform>().waitTime = 0.1f;
				current.GetComponent<HoverPlatform>().range = new Vector2(-6.5f,0);
				break;
			case 12: // кьюб 8
				current.GetComponent<HitPoints>().maxHP = 10;
				current.transform.localScale = new Vector3(2,2,1);
				current.GetComponent<DetectAttack>().timeBeforeAttack = 0.1f;
				current.GetComponent<DetectAttack>().cstm = 0.9f;
				current.GetComponent<DetectAttack>().right = true;
				current.GetComponent<DetectAttack>().range = 20f;
				Invoke("Woid", 0.1f);
				break;
			case 13: // кьюб 9
				current.GetComponent<HitPoints>().maxHP = 10;
				current.transform.localScale = new Vector3(2,2,1);
				current.GetComponent<DetectAttack>().timeBeforeAttack = 0.1f;
				current.GetComponent<DetectAttack>().cstm = 0.9f;
				current.GetComponent<DetectAttack>().right = true;
				current.GetComponent<DetectAttack>().range = 20f;
				Invoke("Woid", 0.1f);
				break;
			case 14: // кьюб 10
				current.GetComponent<HitPoints>().maxHP = 10;
				current.transform.localScale = new Vector3(2,2,1);
				current.GetComponent<DetectAttack>().timeBeforeAttack = 0.1f;
				current.GetComponent<DetectAttack>().cstm = 0.9f;
				current.GetComponent<DetectAttack>().right = true;
				current.GetComponent<DetectAttack>().range = 20f;
				break;
			case 15: // платформа 7
				current.GetComponent<HitPoints>().maxHP = 8;
				current.transform.localScale = new Vector3(1.96266f,1.96266f,1);
				current.GetComponent<HoverPlatform>().time = 0.5f;
				current.GetComponent<HoverPlatform>().waitTime = 0.1f;
				current.GetComponent<HoverPlatform>().range = new Vector2(-4.5f,0);
				break;
			case 16: // кагичча
				current.GetComponent<HitPoints>().maxHP = 20;
				current.transform.localScale = new Vector3(5.0761f,5.0761f,1);
				current.GetComponent<Broodmother>().player = GameObject.Find("player");
				current.GetComponent<Broodmother>().thresh = 10;
				current.GetComponent<Broodmother>().potnik = true;
				// Invoke on the Broodmother component calls its Strike after 0.5 s, so the first
				// attack starts without further input from here.
				current.GetComponent<Broodmother>().Invoke("Strike", 0.5f);
				current.GetComponent<Broodmother>().rangaX = new Vector2(-14, -4);
				current.GetComponent<Broodmother>().rangaY = new Vector2(1f,1.5f);
				current.GetComponent<Broodmother>().boss2 = true;
				// The final hard wave registers its boss with GameLogic in the same way.
				GameObject.Find("pointer").GetComponent<GameLogic>().boss = current;
				GameObject.Find("pointer").GetComponent<GameLogic>().bossFight = true;
				break;
			default:
				break;
			}
		}
        // The light goes off and count advances only after the switch, so the case just used
        // matches the wave that was spawned.
        laga.enabled = false;
        count++;
	}

	// удаляем моба в случае если он долго сдыхает
	void Woid()
	{
		// Dropping the reference does not remove the mob; it only lets Update start the next wave.
		current = null;
	}

	// процедура
	void Update()
	{
		// A wave starts only when no mob is tracked, waves remain and the cooldown is clear.
		if (current == null && count < enemies.Length && cd == false)
		{
            // cd stays set for 0.3 s, longer than the 0.1 s before Pubg fills current, so Kagich
            // cannot run twice for the same wave.
            cd = true;
            Kagich();
            Invoke("Kog2", 0.3f);
        }
	}
}
