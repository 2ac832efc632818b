/*
 * Moves a cart along trigger-based rails. Entering a rail copies its speed vector, aligns the cart
 * to its angle and sets gravity to 0. That zero is what lets Update drive the velocity and allow
 * ducking and jumping. Tube rails hide and flip the cart, then Change brings it back at a stored
 * position with reversed speed 0.5 s later. Once a second, Stuck compares positions and, when the
 * cart has not moved, types out a message character by character through AddChar for OnGUI.
 */
using UnityEngine;

public class MineCart : MonoBehaviour {

	public Vector2 speed;
	Rigidbody2D rb;
	Animator anim;
	public bool jump=false;
	public bool jumpAv = false;
	public bool act;
	public Animator anim2;
	Vector3 pos;
	public SpriteRenderer sss;
	public SpriteRenderer sss2;
	public float currentZ=0;
	bool pressed=false;
	GameObject prev;

	// Stuck
	string phrase=string.Empty;
	int curChar=0;
	string text="This rusty thing is stuck again!";
	public GUISkin skin;
	float x;
	float y;
	public float mod;
	Vector3 prevPos;

	void Start(){
		rb = GetComponent<Rigidbody2D>();
		anim = GetComponent<Animator>();
		// "Stuck" indicator
		InvokeRepeating("Stuck", 1, 1);
		prevPos=transform.position;
	}

	// CART STUCK msg
	void Stuck(){
		// Exact equality is required: the cart must not have moved at all since the check one
		// second earlier. The 32-character text schedules its last character at 0.03 × 31 = 0.93
		// s, which is before the next check.
		if (prevPos == transform.position) {
			phrase=string.Empty;
			curChar=0;
			for (int i=0; i<text.Length; i++) {
				Invoke("AddChar", 0.03f*i);
			}
		} else {
			phrase=string.Empty;
		}
		prevPos=transform.position;
	}

	void OnTriggerStay2D(Collider2D collision){
	}

	void OnTriggerEnter2D(Collider2D collision){
		// utolsó keresztülhaladt track kidobála
		if (prev != null && prev!=collision.gameObject) {
			Destroy (prev);
		}
		prev = collision.gameObject;
		if (collision.gameObject.tag=="rail") {
			if (!collision.gameObject.GetComponent<Rail>().tube) {
				speed=collision.gameObject.GetComponent<Rail>().speed;
				if (!collision.gameObject.GetComponent<Rail>().adaptive) {
					// The cart rotates by the difference, so its total z rotation ends at the
					// rail's angle. For example, currentZ 0 and angle 30 rotate by 30; a following
					// rail at 10 rotates by −20.
					if (collision.gameObject.GetComponent<Rail>().angle!=currentZ) {
						transform.Rotate(new Vector3(0,0,collision.gameObject.GetComponent<Rail>().angle-currentZ));
					}
					currentZ=collision.gameObject.GetComponent<Rail>().angle;
					// JumpCd clears pressed 0.1 s later. This is what allows another jump after
					// landing on a non-adaptive rail.
					Invoke ("JumpCd", 0.1f);
				}
				else{
					if (transform.rotation.z==0) {
						transform.Rotate(new Vector3(0,0,19));
					}
					else{
						transform.Rotate(new Vector3(0,0,45));
					}
				}
				rb.gravityScale=0;
				if (collision.gameObject.GetComponent<Rail>().y!=0) {
					if (collision.gameObject.GetComponent<Rail>().angle==0) {
						transform.position=new Vector3(transform.position.x, collision.gameObject.GetComponent<Rail>().y, 0);
					} else {
						// For an angled rail, y is passed to Mathf.Tan as radians. A cart 2 units
						// from the rail's centre with y 0.5 is placed about 2 × 0.546 ≈ 1.09 below
						// the rail's position.
						transform.position=new Vector3(transform.position.x, collision.transform.position.y-Mathf.Abs(transform.position.x-collision.transform.position.x)*Mathf.Tan(collision.gameObject.GetComponent<Rail>().y), 0);
					}
					Debug.Log(System.Convert.ToString(transform.position.x));
					Debug.Log(System.Convert.ToString(transform.position.y));
				}
			}
			else{
				// A tube flips the facing, stops the cart, hides its sprites and consumes the
				// rail. Change then restores the cart at pos.
				transform.localScale=new Vector3(transform.localScale.x*-1, transform.localScale.y, transform.localScale.z);
				rb.velocity=Vector2.zero;
				GetComponent<SpriteRenderer>().enabled=false;
				sss2.enabled=false;
				Invoke ("Change", 0.5f);
				pos=collision.gameObject.GetComponent<Rail>().pos;
				Destroy (collision.gameObject);
				sss.enabled=false;
			}
		}
		if (collision.gameObject.tag=="jumper") {
			jumpAv = true;
		}
		if (collision.gameObject.tag=="faller") {
			jumpAv = false;
			// A faller turns gravity back on, which ends the rail-driven velocity in Update.
			rb.gravityScale=1.5f;
		}
	}
	
	void Change(){
		GetComponent<SpriteRenderer>().enabled=true;
		sss2.enabled=true;
		sss.enabled=true;
		transform.position=pos;
		speed *= -1;
	}

	void OnTriggerExit2D(Collider2D collision){
		if (collision.gameObject.tag=="jumper") {
			jumpAv = false;
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Facing comes from the sign of localScale.x. Pushing toward the facing gives 1.5 and
		// pushing against it gives 0.5; with the axis, the quotient scale/axis is positive when
		// both have the same sign.
		float speedMod=1;
		if (!anim.GetBool("duck")) {
			if (Input.GetKey (CustomInput.keys [3]) && transform.localScale.x > 0
				|| Input.GetKey(CustomInput.keys[2]) && transform.localScale.x < 0
				|| Input.GetAxis("Horizontal") != 0 && transform.localScale.x / Input.GetAxis("Horizontal")>0) {
				speedMod = 1.5f;
			} else if (Input.GetKey (CustomInput.keys [2]) && transform.localScale.x > 0
				|| Input.GetKey(CustomInput.keys[3]) && transform.localScale.x < 0
				|| Input.GetAxis("Horizontal") != 0 && transform.localScale.x / Input.GetAxis("Horizontal")<0) {
				speedMod = 0.5f;
			}
		}
		if (rb.gravityScale == 0 && Input.GetKey (CustomInput.keys [1])) {
			anim.SetBool("duck", true);
			anim2.SetBool("duck", true);
			speedMod=0.5f;
		} else {
			anim.SetBool ("duck", false);
			anim2.SetBool ("duck", false);
		}
		// A jump needs the cart on a rail and pressed clear. Only JumpCd clears pressed.
		if (Input.GetKey (CustomInput.keys [8]) && rb.gravityScale == 0 && pressed == false) {
			pressed=true;
			rb.gravityScale=1;
			rb.AddForce(new Vector2(0,10), ForceMode2D.Impulse);
		}
		// The act flag blocks a repeat until refresh runs 0.36 s later.
		if (Input.GetKey (CustomInput.keys [3]) && !act && !anim.GetBool("duck")) {
			act=true;
			anim2.SetFloat("attack", 1);
			Invoke ("refresh", 0.36f);
		}
		// Velocity is applied only while on a rail and visible, so it stays zero during a tube
		// transition.
		if (rb.gravityScale == 0 && GetComponent<SpriteRenderer>().enabled==true) {
			rb.velocity = new Vector2 (speed.x * speedMod, speed.y*speedMod);
		}
	}

	void refresh(){
		act = false;
		anim2.SetFloat("attack", 0);
	}

	void JumpCd(){
		pressed = false;
	}

	void OnGUI(){
		if (phrase != string.Empty) {
			GUI.Box (new Rect (x, y - 80 + mod, 200, 200), phrase, skin.customStyles[8]);
		}
	}
	
	
	void AddChar(){
		// curChar indexes text; Stuck resets it to 0 before scheduling a new run.
		phrase+=text[curChar];
		curChar++;
	}
}
