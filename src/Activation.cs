using UnityEngine;

public class Activation : MonoBehaviour
{
	public MonoBehaviour[] script; // скрипты на активацию
	/// <summary>
	/// Selects the behaviour: "collide", "fall", "point", "deactivate" or "destroy"; any other
	/// value does nothing.
	/// </summary>
	public string type; // тип активации
	public GameObject target; // если проверять по координате
	public float x; // точка по которой активировать

	// колизия
	void OnCollisionEnter2D(Collision2D collision)
	{
		// если колизия -> давить
		if (type == "collide" && collision.gameObject.tag == "player")
		{
			// активируем все скрипты
			for (int i = 0; i < script.Length; i++)
				script[i].enabled = true;
			// деактивируем данный
			this.enabled = false;
		}
		// если сверху - обваливаем
		if (type == "fall" && collision.gameObject.tag == "player")
		{
			// Only when the player is falling or at rest, not moving up into it. The player needs
			// a Rigidbody2D.
			if (collision.gameObject.GetComponent<Rigidbody2D>().velocity.y <= 0)
				Invoke("Fall", 0.4f);
		}
	}

	// если разрушается
	void OnDestroy()
	{
		// активируем колизии
        if (type == "destroy" && target != null)
        {
            foreach (var item in target.GetComponentsInChildren<BoxCollider2D>())
            {
                item.enabled = true;
            }
            // если есть таргет деактивируем его
            if (target != null)
                target.GetComponent<Animator>().SetBool("deactivated", false);
        }
    }

    // вывод на гравитацию
    void Fall()
	{
		// Runs 0.4 s after the contact and needs a Rigidbody2D on this object.
		GetComponent<Rigidbody2D>().gravityScale = 1f;
		this.enabled = false;
	}

	// процедура
	void Update()
	{
		if ((target != null) && (type == "point"))
		{
			// Fires once the target reaches x, then disables this component so it fires only once.
			if (target.transform.position.x >= x)
			{
				for (int i = 0; i < script.Length; i++)
					script[i].enabled = true;
				this.enabled = false;
			}
		}
		if ((target != null) && (type == "deactivate"))
		{
			if (target.transform.position.x >= x)
			{
				for (int i = 0; i < script.Length; i++)
					script[i].enabled = false;
				// Needs a Rigidbody2D on this object.
				GetComponent<Rigidbody2D>().velocity = Vector2.zero;
				this.enabled = false;
			}
		}
	}
}
