/*
 * Reacts to the first trigger by an object tagged player, and cd blocks any repeat. The worm shows
 * its parent sprite, sprays salt and shakes the camera until Attack starts the attack animation at
 * timeBeforeAttack. It spawns a crater at 0.7 s and destroys the parent animLenght seconds after
 * the attack starts.
 */
using UnityEngine;

public class Worm : MonoBehaviour {

	public GameObject crater;
	public GameObject salt;
	private Animator anim;
	public float timeBeforeAttack;
	public float animLenght;
	public bool cd;
	public float k;
	private float customScale;
	public AudioClip snd;

	void Start() {
		anim = GetComponentInParent<Animator> ();
		k = timeBeforeAttack;
		customScale = (transform.parent.localScale.x/2.95f);
	}

	void OnTriggerEnter2D(Collider2D collision) {
		if (collision.gameObject.tag == "player") {
			if (!cd) {
				if (enabled) {
					GetComponentInParent<SpriteRenderer> ().enabled = true;
					cd = true;
					Invoke ("SaltSpawn", 0f);
					Invoke ("Attack", timeBeforeAttack);
					Invoke ("CraterSpawn", 0.7f);
					Destroy (transform.parent.gameObject, animLenght+timeBeforeAttack);
					Camera.main.GetComponent<CameraShake> ().enabled = true;
					Camera.main.GetComponent<CameraShake> ().shakeDuration = timeBeforeAttack;
				}
			}
		}
	}

	void Attack() {
		Camera.main.GetComponent<CameraShake> ().enabled = false;
		anim.SetBool ("attack", true);
	}

	void SaltSpawn() {
		if (snd){ CustomAudio.PlayClipAt (snd, transform.position, 1f); }
		// k counts down by 0.1 on each call, every 0.1 s, so a timeBeforeAttack of 1 gives about
		// ten salt pieces. The sound plays on every call, including the last one.
		if (k > 0) {
			k -= 0.1f;
			Invoke ("SaltSpawn", 0.1f);
			GameObject g = Instantiate (salt, transform.position, Quaternion.identity);
			g.GetComponent<Rigidbody2D> ().velocity = new Vector2 (Random.Range (-2, 2), Random.Range (0, 10));
		}
	}

	public void CraterSpawn() {
		GameObject g = Instantiate (crater, transform.position, Quaternion.identity);
		// x and y both end up equal to customScale, which is the parent's x scale divided by 2.95;
		// a parent scale of 2.95 gives 1.
		g.transform.localScale = new Vector3 (customScale/2*2f, customScale/2*2f, customScale);

        if (Camera.main.GetComponent<PlayerCamera>().nightTIme) {
            g.GetComponent<SpriteRenderer>().material = Camera.main.GetComponent<PlayerCamera>().shd;
        }
	}
}
