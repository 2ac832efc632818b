using UnityEngine;

/// <summary>
/// The river hero's controls: the direction keys or the axes move it over the river at speed.
/// River disables it at the victory.
/// </summary>
public class RiverControl : MonoBehaviour
{
	public float speed = 5;
	Rigidbody2D rb;

	void Start()
	{
		rb = GetComponent<Rigidbody2D>();
	}

	void Update()
	{
		float x = Input.GetAxis("Horizontal");
		float y = Input.GetAxis("Vertical");
		if (Input.GetKey(CustomInput.keys[3]))
			x = 1;
		if (Input.GetKey(CustomInput.keys[2]))
			x = -1;
		if (Input.GetKey(CustomInput.keys[0]))
			y = 1;
		if (Input.GetKey(CustomInput.keys[1]))
			y = -1;
		rb.velocity = new Vector2(x, y) * speed;
	}
}
