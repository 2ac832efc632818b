using UnityEngine;

/// <summary>
/// Hops: each time the body lands it is given speed again (x mirrored unless right), cd seconds
/// later, jumps times in all; 0 jumps means no limit. dontJumpOnStart waits for the first landing
/// instead of hopping at once.
/// </summary>
public class Jumping : MonoBehaviour
{
	public Vector2 speed;
	public float cd;
	public int jumps;
	public bool right, dontJumpOnStart;
	Rigidbody2D rb;
	int count;
	bool air;

	void Start()
	{
		rb = GetComponent<Rigidbody2D>();
		if (!dontJumpOnStart)
			Jump();
	}

	void FixedUpdate()
	{
		// A body that was moving up or down and has no vertical speed now has landed, on the
		// ground or on its Isometric lane.
		if (rb.velocity.y != 0)
		{
			air = true;
		}
		else if (air)
		{
			air = false;
			if (jumps == 0 || count < jumps)
				Invoke("Jump", cd);
		}
	}

	void Jump()
	{
		count++;
		if (right)
			rb.velocity = speed;
		else
			rb.velocity = new Vector2(-speed.x, speed.y);
	}
}
