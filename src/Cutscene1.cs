/*
 * Runs a timed cutscene driven by Invoke: Start fades in, sends each body in obj moving sideways
 * and schedules three strikes, the fire and the fall. Each strike spawns laga and briefly lights
 * lagar; FireUp shows the fire, starts the particle emission and zigzags the plane. Fail then
 * drops the plane, and the scene fades out and loads the menu. Pressing the menu binding skips
 * ahead through the same fade with a shorter delay.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Cutscene1 : MonoBehaviour {

	public Rigidbody2D[] obj;
	public GameObject laga;
	public GameObject fire;
	public ParticleSystem gnomik;
	public Rigidbody2D plane;
	/// <summary>
	/// speed[i] is the x velocity given to obj[i], so speed needs at least obj.Length entries.
	/// </summary>
	public float[] speed;
	public AudioSource plan;
	public AudioClip drop;
	public AudioClip sonic;
	public Light lagar;

	private ScreenTransitionImageEffect fading;

	// Use this for initialization
	void Start () {
		fading = GetComponent<ScreenTransitionImageEffect> ();
		Fade(-1);
		AudioListener.volume = PlayerPrefs.GetFloat("volume");
		for (int i = 0; i < obj.Length; i++) {
			obj [i].velocity = new Vector2 (speed[i], 0f);
		}
		// Times are seconds after Start; FireUp at 8.67 s then queues Vpered at 15.67 s and
		// Sranina at 17.17 s.
		Invoke ("Udar", 2f);
		Invoke ("Udar2", 5f);
		Invoke ("Udar3", 8.5f);
		Invoke ("FireUp", 8.67f);
		Invoke ("Fail", 11f);
	}

	public void Fade(int dir) {
		// fadeDir is shared, so a Fade started mid-fade also turns the remaining steps of the earlier
		// one.
		fadeDir = dir;
		// Calls land 0.01 s apart, so a fade lasts about a second and moves maskValue by 100 ×
		// 0.01 = 1 in total.
		for (int i = 0; i < 100; i++) {
			Invoke ("Fade2", i * 0.01f);
		}
	}

	void Fade2() {
		fading.maskValue += fadeDir * 0.01f;
	}

	void Udar() {
		CustomAudio.PlayClipAt (sonic, plane.transform.position, 1f);
		GameObject g = Instantiate (laga, new Vector3 (5f, 2f, 0f), Quaternion.identity);
		g.transform.localScale = new Vector3 (1f, 1f, 1f);
		Gnom ();
	}

	void Udar2() {
		CustomAudio.PlayClipAt (sonic, plane.transform.position, 1f);
		GameObject g = Instantiate (laga, new Vector3 (-1.78f, 2f, 0f), Quaternion.identity);
		g.transform.localScale = new Vector3 (1f, 1f, 1f);
		Gnom ();
	}

	void Udar3() {
		CustomAudio.PlayClipAt (sonic, transform.position, 1f);
		GameObject g = Instantiate (laga, new Vector3 (-2.63f, 3.85f, 0f), Quaternion.identity);
		Gnom ();
	}

	void Gnom() {
		lagar.enabled = true;
		// Each strike lights lagar for 0.3 s.
		Invoke ("Tma", .3f);
	}

	void Tma() {
		lagar.enabled = false;
	}

	void FireUp() {
		fire.GetComponent<SpriteRenderer> ().enabled = true;
		var em = gnomik.emission;
		em.enabled = true;
		// Seven flips starting from zigZagSpeed = 0.3 leave the plane moving at -0.3 by 10.47 s, until Fail
		// zeroes its velocity at 11 s.
		ZigZag ();
		Invoke ("ZigZag", .3f);
		Invoke ("ZigZag", .6f);
		Invoke ("ZigZag", .9f);
		Invoke ("ZigZag", 1.2f);
		Invoke ("ZigZag", 1.5f);
		Invoke ("ZigZag", 1.8f);
		Invoke ("Vpered", 7f);
		Invoke ("Sranina", 8.5f);
	}

	void ZigZag() {
		zigZagSpeed *= -1f;
		plane.GetComponent<Rigidbody2D> ().velocity = new Vector2 (0f, zigZagSpeed);
	}

	void Fail() {
		AudioListener.volume = PlayerPrefs.GetFloat("volume");
		plane.GetComponent<Rigidbody2D> ().velocity = Vector2.zero;
		plan.enabled = false;
		plan.Stop ();
		CustomAudio.PlayClipAt (drop, transform.position, 1f);
		// Weak gravity, a spin and a leftward push make the plane fall away once the zigzag ends.
		plane.gravityScale = 0.2f;
		plane.AddTorque (-12f);
		plane.velocity = new Vector2 (-3.9f, 0f);
	}

	void Vpered() {
		Fade (1);
	}

	void Sranina() {
		SceneManager.LoadScene ("menu");
	}

	private float zigZagSpeed = 0.3f;
	private int fadeDir = 1;

	private bool skipped = false;

	// Update is called once per frame
	void Update () {
		// keys[7] is the binding listed as "Menu" in CustomInput; the "Menu" axis is a second way
		// to skip.
		if (Input.GetKey (CustomInput.keys [7]) || Input.GetAxisRaw ("Menu") != 0) {
			// skipped lets the skip run only once while the key is held.
			if (!skipped) {
				Invoke ("Sranina", 1.5f);
				skipped = true;
				Vpered ();
			}
		}
	}
}
