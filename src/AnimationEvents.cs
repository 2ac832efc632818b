using System;
using UnityEngine;

public class AnimationEvents : MonoBehaviour
{
	private Animator anim; // аниматор акулы
	public float maxDistance; // дистанция на которую поднимается акула
	public float time1; // время для поднятия акулы
	private float speed; // скорость по игреку
	private float stopPoint; // дистанция остановки
	public Transform effector; // точка появления препятствия
	public GameObject effect; // префаб препятствия
	/// <summary>
	/// -1 waits for State, 0 rises, 1 is at the top, and 2 is under gravity after TurnGravity.
	/// </summary>
	private int state = -1; // состояние

	// начало
	void Start()
	{
		anim = GetComponent<Animator>();
		// расчет скорости из дистанции и времени
		speed = maxDistance / time1;
		// Fixed from the start height, so the rise covers maxDistance from where the object began.
		stopPoint = transform.position.y + maxDistance;
		// начало подъема
		Invoke("State", 0.5f);
		// первый звук
        CustomAudio.PlayClipAt (Resources.Load<AudioClip>("effects/sounds/shamanDeath"),transform.position, 1f);
	}

	void State()
	{
		// начало подъема
		CustomAudio.PlayClipAt(Resources.Load<AudioClip>("effects/sounds/shamanHover"), transform.position, 1f);
		// первое состояние
		state = 0;
	}

	// процедура
	void Update()
	{
		// состояние подъема
		if (state == 0)
		{
			// костыльно поднимаем
			transform.position += new Vector3(0, speed * Time.deltaTime, 0);
			// если в нужной точке
			if (transform.position.y > stopPoint)
			{
				// переключаем
				CustomAudio.PlayClipAt(Resources.Load<AudioClip>("effects/sounds/exhaust"), transform.position, 1f);
				// Leaving state 0 also stops the jitter below, which runs only in states -1 and 0
				// as a fixed step per frame.
				state = 1;
				anim.SetFloat("next", 1f);
			}
		}
		// состояние покоя
		if (state <= 0)
			// тупим
			transform.position += new Vector3(UnityEngine.Random.Range(-0.01f, 0.01f), UnityEngine.Random.Range(-0.005f, 0.005f), 0);
	}

	// вывод под гравитацию
	public void TurnGravity()
	{
		// Public and not called here; the body falls only from this point.
		GetComponent<Rigidbody2D>().gravityScale = 0.75f;
		state = 2;
	}

	// коллизия
	void OnCollisionEnter2D(Collision2D collision)
	{
		// если с землей - спавним препятствия
		if (collision.gameObject.tag == "ground")
        {
            CustomAudio.PlayClipAt(Resources.Load<AudioClip>("effects/sounds/woodenStick"), transform.position, 1f);
            // Each contact with ground spawns one more obstacle at effector.
            Instantiate(effect, effector.position, Quaternion.identity);
		}
	}
}
