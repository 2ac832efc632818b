using UnityEngine;

/// <summary>
/// The river's depth line: an object coming down to its dpoint stops there, on its lane, as if
/// the lane were the ground. Bullets measures hits against dpoint.
/// </summary>
public class Isometric : MonoBehaviour
{
	public float dpoint;
	Rigidbody2D rb;

	void Start()
	{
		rb = GetComponent<Rigidbody2D>();
	}

	void Update()
	{
		if (rb.velocity.y < 0 && transform.position.y <= dpoint)
		{
			transform.position = new Vector3(transform.position.x, dpoint, transform.position.z);
			rb.velocity = new Vector2(rb.velocity.x, 0);
		}
	}
}
