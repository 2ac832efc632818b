/*
 * Ends an object that collides with something tagged water, fall or lava. It spawns a splash
 * effect scaled to its width. If the object carries PlatformerController or minecart2, it also
 * adds one to the deathcount preference and calls PlayerCamera.Reload(false). Then it destroys
 * itself.
 */
using UnityEngine;

public class WaterDestroy : MonoBehaviour {

	public GameObject water;
	public bool standartScale;
	public float x;

	// Use this for initialization
	void Start () {
		// x is the sprite width plus 0.5, so a 2-unit sprite gets splashes scaled by 2.5. Without
		// a SpriteRenderer the scale is 1.
		if (GetComponent<SpriteRenderer> ()) {
			x = GetComponent<SpriteRenderer> ().bounds.size.x + 0.5f;
		} else {
			x = 1;
		}
	}

	void OnCollisionEnter2D (Collision2D collision) {
		if (collision.gameObject.tag == "water") {
			// Collision messages also reach disabled scripts, so each branch checks enabled to let
			// a disabled component ignore hazards.
			if (enabled) {
				// The splash sits at this object's x and at the height of the first contact point.
				GameObject g = Instantiate ((GameObject)Resources.Load ("effects/water_splash"), new Vector3 (transform.position.x, collision.contacts [0].point.y, 0), Quaternion.identity);
				g.transform.localScale *= x;
				if (GetComponent<PlatformerController> () | GetComponent<minecart2> ()) {
					PlayerPrefs.SetInt ("deathcount", PlayerPrefs.GetInt ("deathcount") + 1); Camera.main.GetComponent<PlayerCamera> ().Reload (false); }
				Destroy (gameObject);
			}
		}


		// A fall collision plays a sound instead of a splash, and only for objects with those two
		// components.
		if (collision.gameObject.tag == "fall") {
			if (enabled) {
				if (GetComponent<PlatformerController> () | GetComponent<minecart2> ()) {
					CustomAudio.PlayClipAt ((AudioClip)Resources.Load ("steps/fall5"), transform.position, 1f);
					PlayerPrefs.SetInt ("deathcount", PlayerPrefs.GetInt ("deathcount") + 1);
					Camera.main.GetComponent<PlayerCamera> ().Reload (false);
				}
				Destroy (gameObject);
			}
		}

		// Lava: objects without HitPoints here, the others, except ai ones, in the block below.
		if (collision.gameObject.tag == "lava" && !GetComponent<HitPoints> ()) {
			if (enabled) {
				GameObject g = Instantiate ((GameObject)Resources.Load ("effects/lava_splash"), new Vector3 (transform.position.x, collision.contacts [0].point.y, 0), Quaternion.identity);
				g.transform.localScale *= x;
				if (GetComponent<PlatformerController> () | GetComponent<minecart2> ()) {
					PlayerPrefs.SetInt ("deathcount", PlayerPrefs.GetInt ("deathcount") + 1);
					Camera.main.GetComponent<PlayerCamera> ().Reload (false);
				}
				Destroy (gameObject);
			}
		}

		if (collision.gameObject.tag == "lava") {
			if (enabled) {
				// Objects whose HitPoints has ai set are neither splashed nor destroyed by this
				// branch.
				if (!GetComponent<HitPoints> ().ai) {
					GameObject g = Instantiate ((GameObject)Resources.Load ("effects/lava_splash"), new Vector3 (transform.position.x, collision.contacts [0].point.y, 0), Quaternion.identity);
					g.transform.localScale *= x;
					if (GetComponent<PlatformerController> () | GetComponent<minecart2> ()) {
						Camera.main.GetComponent<PlayerCamera> ().Reload (false);
						PlayerPrefs.SetInt ("deathcount", PlayerPrefs.GetInt ("deathcount") + 1);
					}
					Destroy (gameObject);
				}
			}
		}
	}

}
