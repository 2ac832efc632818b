using UnityEngine;

/// <summary>
/// The river bat: it flies on until its target is as near across as below it, then swoops at it
/// at the speed it flies; its Isometric stops the dive on the target's lane.
/// </summary>
public class RiverSeek : MonoBehaviour
{
	public GameObject target;
	bool swoop;

	void Update()
	{
		Vector2 gap = target.transform.position - transform.position;
		if (!swoop && Mathf.Abs(gap.x) <= Mathf.Abs(gap.y))
		{
			swoop = true;
			Rigidbody2D rb = GetComponent<Rigidbody2D>();
			rb.velocity = gap.normalized * rb.velocity.magnitude;
		}
	}
}
