using UnityEngine;

/// <summary>
/// The arena boss "scarlet". Each time its HP falls to thresh it leaps to another of its
/// jumpPoints, the one nearest its target, and thresh drops by 8, as KongHard's does.
/// </summary>
public class Boss2 : MonoBehaviour
{
	public int thresh;
	public Vector2[] jumpPoints = new Vector2[3];
	public GameObject target;
	Rigidbody2D rb;
	HitPoints hp;
	int point = -1;

	void Start()
	{
		rb = GetComponent<Rigidbody2D>();
		hp = GetComponent<HitPoints>();
	}

	void Update()
	{
		// Only from a standstill, so a leap is not cut short.
		if (hp.currentHP <= thresh && rb.velocity.y == 0)
		{
			thresh -= 8;
			Jump();
		}
	}

	void Jump()
	{
		int next = -1;
		for (int i = 0; i < jumpPoints.Length; i++)
		{
			if (i != point && (next == -1 || Mathf.Abs(jumpPoints[i].x - target.transform.position.x) < Mathf.Abs(jumpPoints[next].x - target.transform.position.x)))
				next = i;
		}
		point = next;
		if ((target.transform.position.x > transform.position.x && transform.localScale.x < 0) || (target.transform.position.x < transform.position.x && transform.localScale.x > 0))
		{
			Vector3 scale = transform.localScale;
			scale.x = -1 * scale.x;
			transform.localScale = scale;
		}
		// Leaps up at 15 and comes down onto the point: the time is that of the falling branch.
		Vector2 gap = jumpPoints[point] - (Vector2)transform.position;
		float g = -Physics2D.gravity.y * rb.gravityScale;
		float time = (15 + Mathf.Sqrt(15 * 15 - 2 * g * gap.y)) / g;
		rb.velocity = new Vector2(gap.x / time, 15);
	}

	void OnCollisionEnter2D(Collision2D collision)
	{
		// Stays where it lands, as KongHard does.
		if (collision.gameObject.tag == "ground")
			rb.velocity = new Vector2(0, rb.velocity.y);
	}
}
