/*
 * Makes periodic gusts. Every 13 s after a 5 s delay, Change reverses direction, plays the
 * particles and sets a horizontal wind of 1.5 on the player's PlatformerController. It also aims
 * the emitter, plays a sound and schedules 30 leaves. Stop clears the wind and particles 5 s
 * later.
 */
using UnityEngine;


public class Wind : MonoBehaviour {

	public GameObject player;
	public PlatformerController scr;
	public ParticleSystem parc;
	public GameObject leaf;
	public AudioClip snd;

	private int direction = -1;

	// Use this for initialization
	void Start () {
		scr = player.GetComponent<PlatformerController> ();
		InvokeRepeating ("Change", 5, 13);
		parc.Stop ();
	}


	void Change() {
		parc.Play ();
		// direction starts at -1 and flips before use, so the first gust blows toward +x and later ones
		// alternate.
		direction*=-1;
		scr.wind = new Vector2(1.5f*direction,0);

		if (direction == -1) {
			ParticleSystem.ShapeModule shape = parc.shape;
			shape.position = new Vector3 (-15.2f, 0, 0);
			shape.rotation = new Vector3 (0, -10.22f, 0);
		}else{
			ParticleSystem.ShapeModule shape = parc.shape;
			shape.position = new Vector3 (-30.9f, 0, 0);
			shape.rotation = new Vector3 (0, 10.22f, 0);
		}

		// Leaves come every 0.175 s, so the last one, at about 5.08 s, appears just after Stop.
		for (int i = 0; i < 30; i++) {
			Invoke ("LeafSpawn", 0.175f * i);
		}

		CustomAudio.PlayClipAt (snd, transform.position + new Vector3 (0, 0, 10), 1f);

		Invoke ("Stop", 5);
	}

	void Stop() {
		parc.Stop ();
		scr.wind = new Vector2(0,0);
	}
	
	void LeafSpawn() {
		GameObject g;
		if (direction < 0) {
			g = Instantiate (leaf, new Vector3 (transform.position.x + Random.Range (8f, 10f), transform.position.y + Random.Range (-4f, 4f), 0), Quaternion.identity);
		} else {
			g = Instantiate (leaf, new Vector3 (transform.position.x - Random.Range (8f, 10f), transform.position.y + Random.Range (-4f, 4f), 0), Quaternion.identity);
		}


		// Leaves start 8 to 10 units upwind and fly downwind. The integer Random.Range gives
		// speeds of 6 to 11.
		g.GetComponent<Rigidbody2D> ().velocity = new Vector2 (Random.Range (6, 12) * direction, Random.Range (-1f, 2f));
	}

}
