/*
 * Drives a wasp enemy. Attack runs every 5 s, or every 3 s once gem is destroyed, and picks one of
 * three patterns that teleport the wasp near the camera and player and set its velocity. Straight
 * and Garmonic schedule Stop, which parks the wasp off-screen. Garmonic's vertical wave runs in
 * Update through waveSpeed and coef. Every pattern flips right, so consecutive attacks start from
 * opposite sides.
 */
using UnityEngine;

public class Swamp : MonoBehaviour {

	public GameObject wasp;
	public GameObject guardian;
	public GameObject door;
	private GameObject target;
	private Rigidbody2D rb;
	public bool right = true;
	public GameObject pointer;
	public GameObject gem;

	private bool attacksSpedUp;

	private float speed = 12f;
	private float waveSpeed = 3f;
	private float coef = 1;

	void Start () {
		target = GameObject.Find("player");
		rb = wasp.GetComponent<Rigidbody2D> ();
		InvokeRepeating ("Attack", 3, 5);
	}

	void Attack() {
		// r lies in [0,11): 7 or more picks Diag, 3 or less picks Garmonic, anything else picks
		// Straight.
		float r = Random.Range (0f, 11f);
		if (r >= 7) {
			Diag ();
		}else{
			if (r <= 3) {
				Garmonic ();
			}else{
				Straight ();
			}
		}
	}

	void Change() {
		coef *= -1;
	}
	// Update is called once per frame
	void Update () {
		// When the gem is gone, attacks speed up from every 5 s to every 3 s; attacksSpedUp makes the
		// restart happen once instead of every frame.
		if (gem == null) {
			if (!attacksSpedUp) {
				attacksSpedUp = true;
				CancelInvoke ("Attack");
				InvokeRepeating ("Attack", 3f, 3f);
			}			
		}
		// Once guardian is gone, this repeats every frame while door is still non-null.
		if ((guardian == null) & (door != null)) {
			door.GetComponent<HitPoints> ().TakeDamage (5555, 1, 4124214, 0, "");
			pointer.transform.position = new Vector3 (170.55f, 15.63f, 9f);
		}
		if (wasp!=null) {
			float x = 2.5f;
			// Moving right gives scale x -2.5, otherwise +2.5, so the sprite faces the way it
			// travels.
			if (rb.velocity.x > 0) {
				x *= -1;
			}


			wasp.transform.localScale = new Vector3 (x, Mathf.Abs(x), 1);
		}
		// Only Garmonic sets waveSpeed below 2 and Stop puts it back to 3, so this wave motion runs
		// only during that pattern; Change flips coef each second to turn the climb into a fall.
		if (waveSpeed < 2) {
			// Example: waveSpeed starts at 1 and drops 2 per second to about -1 at the first
			// Change, taking the vertical speed from +9 to -9.
			waveSpeed -= Time.deltaTime*coef*2;
			rb.velocity = new Vector2 (rb.velocity.x, waveSpeed * 9);
		}
	}

	void Straight() {
		if (wasp!=null) {
			float x = 1;
			if (right) {
				x *= -1;
			}
			right = !right;
			// With right true, x is -1, so the wasp appears 8 to 10 units right of the camera and
			// flies left at 12.
			wasp.transform.position = new Vector3 (Camera.main.transform.position.x + (8+Random.Range(0f,2f))*x*-1, target.transform.position.y + 0.3f, 0);	
			wasp.GetComponent<Rigidbody2D> ().velocity = new Vector2 (x * speed, 0);
			Invoke ("Stop", 3);

		}
	}

	void Diag() {
		if (wasp!=null) {
			float side = 1;
			if (!right) {
				side = -1;
			}
			float offsetX = Random.Range (3f, 7f) * side;
			float offsetY = Random.Range (6f, 8f) * side;

			wasp.transform.position = Camera.main.transform.position + new Vector3 (offsetX, offsetY, 10);

			// Travel time is the distance to a point 1 unit above the player divided by 9 (speed
			// times 0.75), so a distance of 10 units takes about 1.11 s.
			float time = Mathf.Sqrt (Mathf.Pow (target.transform.position.x - wasp.transform.position.x, 2) + Mathf.Pow (target.transform.position.y + 1 - wasp.transform.position.y, 2)) / (speed*0.75f);
			float vY = (target.transform.position.y + 0.6f - wasp.transform.position.y) / time;
			float vX = (target.transform.position.x - wasp.transform.position.x) / time;

			rb.velocity = new Vector2 (vX, vY);

			right = !right;
		}
	}

	void Garmonic() {
		if (wasp!=null) {
			float x = 1;
			if (right) {
				x *= -1;
			}
			right = !right;


			wasp.transform.position = new Vector3 (Camera.main.transform.position.x + (8+Random.Range(0f,2f))*x*-1, target.transform.position.y + 0.5f, 0);
			waveSpeed = 1;
			wasp.GetComponent<Rigidbody2D> ().velocity = new Vector2 (x * speed * 0.6f, waveSpeed * 9);
			Invoke ("Stop", 5);
			InvokeRepeating ("Change", 1, 1);
		}
	}

	void Stop() {
		CancelInvoke ("Change");
		waveSpeed = 3;
		if (wasp!=null) {
			wasp.GetComponent<Rigidbody2D> ().velocity = new Vector2 (0, 0);
			wasp.transform.position = new Vector3 (-100f, -100f, 0);
			// Past x 145 and below y 23 the wasp is destroyed rather than kept for the next
			// attack.
			if (target.transform.position.x > 145) {
				if (target.transform.position.y < 23) {
					Destroy (wasp);
				}
			}
		}
	}
}
