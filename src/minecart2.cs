/*
 * Drives a physics cart over ground colliders. Each frame, a downward raycast turns the ground
 * normal into a slope angle, and the cart is rotated to match. While the cart touches the ground,
 * OnCollisionStay2D sets its velocity from speed, the input-chosen mod and that slope. Update
 * chooses mod and handles jumping, ducking and attacks. Landing resets the jump. Stuck types out a
 * message when the cart barely moves and schedules Polet to push it upward if it is still stuck.
 */
using UnityEngine;

public class minecart2 : MonoBehaviour {

	Rigidbody2D rb;
	public float speed;
	public LayerMask diagGround;
	public float gaga=0;
	public float ang=0;
	public GameObject kag;
	bool cd=false;
	bool jump;
	Animator anim;
	public Animator anim2;
	public SpriteRenderer spr;
	bool act;
	public Vector2 kag4;
	bool bounceCd =false;
	AudioSource snd;
	AudioClip impact;
	AudioClip jumpsnd;
	public AudioSource moveSound;
	float mod = 1;

	// Stuck
	string phrase=string.Empty;
	int curChar=0;
	string text="This rusty thing is stuck again!";
	public GUISkin skin;
	float x;
	float y;
	public float modS;
	Vector3 prevPos;

	void Start(){
		rb = GetComponent<Rigidbody2D>();
		rb.velocity = new Vector2(speed,0);
		anim = GetComponent<Animator>();
		snd=GetComponent<AudioSource>();
		impact=Resources.Load<AudioClip>("new_sounds/last/mineCartFall");
		jumpsnd=Resources.Load<AudioClip>("new_sounds/last/jumpStartFinal");
		// "Stuck" indicator
		InvokeRepeating("Stuck", 1, 1);
		prevPos=transform.position;
		// The hard-coded text is replaced by GameData.text[0].
		text=GameData.text[0];
	}
	
	// CART STUCK msg
	void Stuck(){
		// Moving less than 0.035 on both axes in one second counts as stuck. Typing restarts only
		// when the phrase is empty, so a repeat check does not restart a half-typed message.
		if (Mathf.Abs(transform.position.x-prevPos.x) < 0.035f) {
			if (Mathf.Abs(transform.position.y-prevPos.y) < 0.035f) {
				if (phrase == string.Empty) {
					phrase = string.Empty;
					curChar = 0;
					for (int i = 0; i < text.Length; i++) {
						Invoke ("AddChar", 0.03f * i);
					}
				}
				Invoke ("Polet", 2);
			} else
				phrase = string.Empty;
		} else 
			phrase = string.Empty;
		prevPos = transform.position;
	}

	/// <summary>
	/// Polet skips a disabled component, since an Invoke still fires then. Its looser 0.07
	/// threshold is checked against the position saved by the latest Stuck call.
	/// </summary>
	void Polet(){
		if (enabled) {
			if (Mathf.Abs (transform.position.x - prevPos.x) < 0.07f) {
				if (Mathf.Abs (transform.position.y - prevPos.y) < 0.07f) {
					rb.AddForce (new Vector2 (0f, 15f), ForceMode2D.Impulse);
				}
			}
		}
	}

	void OnCollisionStay2D(Collision2D collision){
		if (collision.gameObject.tag == "ground") {
			// slopeFactor is −1 by default, becomes +1 when ang ≤ −11 and the cart faces right,
			// and is scaled by 0.6 when the cart faces left. For example, with speed 4, gaga 20
			// and a factor of −1, vertical velocity is 4 × tan(−20°) ≈ −1.46.
			float slopeFactor=-1;
			if (ang <= -11) {
				if (transform.localScale.x > 0) {
					slopeFactor=1;
				}
			}
			if (transform.localScale.x<0) {
				slopeFactor *= 0.6f;
			}
			if (!jump) {
				rb.velocity = new Vector2 (speed*this.mod, speed * Mathf.Tan (Mathf.Deg2Rad * gaga*slopeFactor));
			}
			// Tilt rails set velocity even during a jump, with the vertical part multiplied by
			// 2.2.
			if (collision.gameObject.GetComponent<Rail>() && collision.gameObject.GetComponent<Rail>().tilt) {
				rb.velocity = new Vector2 (speed*this.mod, speed * Mathf.Tan (Mathf.Deg2Rad * gaga*slopeFactor)*2.2f);
			}
		}
	}

	void OnCollisionEnter2D(Collision2D collision){
		if (collision.gameObject.tag == "ground") {
			// The impact sound plays only when the vertical speed is below 2. Every ground contact
			// also zeroes velocity, ends the jump and spawns two Effector(0) effects.
			if (Mathf.Abs(rb.velocity.y) < 2f) {
				CustomAudio.PlayClipAt (impact, transform.position, 1f);
			}
			moveSound.enabled=true;
			rb.velocity=Vector2.zero;
			jump=false;
			if (GetComponentInChildren<Effector>()) {
				GetComponentInChildren<Effector>().Spawn(0);
				GetComponentInChildren<Effector>().Spawn(0);
			}
		}
	}

	void Update(){
		x=Camera.main.WorldToScreenPoint(transform.position).x-10;
		y=Camera.main.WorldToScreenPoint(transform.position).y;
		// The "r" key runs Bounce directly.
		if (Input.GetKeyDown("r")) {
			Bounce ();
		}
		kag4=rb.velocity;
		spr.enabled=!jump;
		RaycastHit2D hit;
		// The probe reaches 0.7 units below the cart on the diagGround layers. cd limits
		// re-rotation to once per 0.1 s until refresh clears it.
		hit = Physics2D.Raycast(transform.position, new Vector2(0, -1), 0.7f, diagGround);
		if (hit && !cd) {
			if (hit.normal.y!=1 || gaga!=0) {
				// This converts the hit normal to a slope angle in degrees. Flat ground, where
				// normal.y is 1, levels the cart and is then skipped; slopes of 60 degrees or
				// more are skipped too.
				ang=-Mathf.Rad2Deg*Mathf.Atan(hit.normal.x/hit.normal.y);
				if (ang!=gaga&&Mathf.Abs(ang)<60) {
					transform.Rotate (new Vector3 (0, 0, ang - gaga));
					gaga=ang;
					cd=true;
					Invoke ("refresh", 0.1f);
				}
			}
		}
		if (Input.GetKey (CustomInput.keys [2]) || Input.GetKey (CustomInput.keys [3])
			|| Input.GetAxis("Horizontal") != 0 && Time.timeScale != 0) {
			// Pushing forward gives 1.5, or 2 on slopes of 40 degrees or more while facing right,
			// or 1.25 when ang ≤ −40. Pushing back gives 1 when ang ≥ 20, else 0.65. With no
			// input, mod is 1.7 at ang ≥ 40, 0.7 below −40, else 1.
			if (Input.GetKey (CustomInput.keys [3]) && rb.velocity.x > 0
				|| Input.GetKey(CustomInput.keys[2]) && rb.velocity.x < 0
				|| Input.GetAxis("Horizontal")!=0 && transform.localScale.x / Input.GetAxis("Horizontal")>0) {
				if (ang > -40) {
					if (Mathf.Abs(ang) < 40 || transform.localScale.x <= 0) {
						mod = 1.5f;
					} else {
						mod = 2f;
					}
				} else {
					mod = 1.25f;
				}
			} else if (Input.GetKey (CustomInput.keys [3]) && rb.velocity.x < 0 ||
				Input.GetKey(CustomInput.keys[2]) && rb.velocity.x > 0
				|| transform.localScale.x / Input.GetAxis("Horizontal")<0) {
				if (ang >= 20) {
					mod = 1f;
				} else 
					mod = 0.65f;
			}
		} else if (Input.GetAxis("Horizontal")==0) {
			if (ang >= 40) {
				mod = 1.7f;
			} else if (ang < -40) {
				mod = 0.7f;
			} else 
				mod = 1f;
		}
		if (Input.GetKey (CustomInput.keys [8]) || Input.GetAxis("Jump")!=0) {
			// A jump needs a nearly flat angle under 2 degrees and almost no vertical speed. The
			// horizontal velocity becomes 0.8 of the driven speed before the upward impulse of 10.
			if (!jump && Mathf.Abs(ang)<2) {
				if (Mathf.Abs (rb.velocity.y) < 0.1f && Time.timeScale != 0) {
					rb.velocity = new Vector2(speed*mod*0.8f, 0);
					float pushX=0f;
					float pushY=10;
					if (ang < -10 && ang > -43) {
						pushX = 3*mod;
						pushY = 11;
					}
					rb.AddForce (new Vector2 (pushX, pushY), ForceMode2D.Impulse);
					jump=true;
					CustomAudio.PlayClipAt (jumpsnd, transform.position, 1f);
					moveSound.enabled=false;
				}
			}
		}
		// Ducking runs after the choices above, so at angles of 20 or less it overrides mod with
		// 0.65.
		if (!jump && (Input.GetKey (CustomInput.keys [1]) || Input.GetAxis("Vertical")<0) && Time.timeScale != 0) {
			anim.SetBool ("duck", true);
			anim2.SetBool ("duck", true);
			if (ang <= 20) {
				mod = 0.65f;
			}
		} else {
			anim.SetBool ("duck", false);
			anim2.SetBool ("duck", false);
		}
		// Attack
		if (Input.GetKey(CustomInput.keys[5]) || Input.GetAxis("Attack")!=0 ) {
			if (!act && !anim.GetBool ("duck") && Time.timeScale != 0) {
				act=true;
				anim2.SetFloat("attack", 1);
				Invoke ("refresh2", 0.36f);
			}
		}
	}

	void refresh2(){
		act = false;
		anim2.SetFloat("attack", 0);
	}

	void refresh(){
		cd=false;
	}
	
	/// <summary>
	/// Bounce gives an impulse of 11 upward, then Bon2 adds 2 more after 0.2 s.
	/// </summary>
	void Bounce(){
		rb.AddForce (new Vector2 (0,11), ForceMode2D.Impulse);
		Invoke ("Bon2", 0.2f);
		// bounceCd is set here and cleared 0.4 s later through Bon2 and Bolondz.
		bounceCd = true;
	}
	
	void Bon2(){
		rb.AddForce (new Vector2 (0,2), ForceMode2D.Impulse);
		Invoke ("Bolondz", 0.2f);
	}
	
	void Bolondz(){
		bounceCd = false;
	}

	void OnGUI(){
		if (phrase != string.Empty) {
			GUI.Box (new Rect (x, y - 80 + modS, 200, 200), phrase, skin.customStyles[8]);
		}
	}
	
	void AddChar(){
		phrase+=text[curChar];
		curChar++;
	}
}
