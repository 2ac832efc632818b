/*
 * Drives a 2D player character from keyboard keys and input axes. Update reads input each frame,
 * writes Rigidbody2D velocity, sets animator parameters and moves the camera's lookModifier.
 * FixedUpdate holds the body on slopes and caps falling speed. The animator float "roll" is shared
 * state that most branches check (0 free, 1 crouching, 2 rolling, 3 looking up), and action blocks
 * movement until the Invoke'd GetUp clears it. A jump is built up over several frames in jumpAx
 * until isJump ends it, and double jump and gliding depend on values saved in PlayerPrefs.
 */
using UnityEngine;

public class PlatformerController : MonoBehaviour
{

	public BoxCollider2D spikedBoots;
	public LayerMask diagGround;
	private GroundCheck grnd;
	public bool isJump = true;
	public bool canRun = true;
	public float maxSpeed;
	public float jumpForce;
	public float fox;
	float chargeTime;
	public AudioClip jumpSound;
	private Animator anim;
	public bool isRight = true;
	private Rigidbody2D rb;
	float run;
	public bool action;
	public float jumpAx;
	public Vector2 addSpeed;
	public AudioClip djumpSound;
	public GameObject fire1;
	public GameObject fire2;
	/// <summary>
	/// Set by a ground jump and cleared only when jump is released, so the same press cannot also
	/// trigger the double jump.
	/// </summary>
	bool dj;
	/// <summary>
	/// Once set, it blocks further double jumps; nothing in this class sets it back to false.
	/// </summary>
	public bool doubleJump;
	public int alwaysRun;
	public Vector2 wind;
	public bool noDamage = true;
	PlayerCamera cam;
	public bool onGround;
	/// <summary>
	/// Set when the jump ramp reaches its limit, so holding jump adds nothing more until it is
	/// released.
	/// </summary>
	bool canJump;
	public AudioClip[] steps;
	public SpriteRenderer parich;
	int gliderState;
	PlayerCamera playerCamera;
	AudioClip[] savedStepSounds;
	public bool doorCd;
	AudioClip rollSound;
	public GameObject windsteps;
	public bool allowDj;
	/// <summary>
	/// Horizontal impulse of a roll; Start lowers it to 7 when mutator is 2.
	/// </summary>
	float rollForce = 10f;

	public void DoorRefresh()
	{
		doorCd = false;
	}

	void Start()
	{
		rollSound = Resources.Load<AudioClip>("new_sounds/slide");
		savedStepSounds = new AudioClip[3];
		playerCamera = Camera.main.GetComponent<PlayerCamera>();

		// Clears held input so keys still down from before the scene loaded are not read on the
		// first frame.
		Input.ResetInputAxes();
		anim = GetComponent<Animator>();
		rb = GetComponent<Rigidbody2D>();
		alwaysRun = PlayerPrefs.GetInt("alwaysRun");
		cam = Camera.main.GetComponent<PlayerCamera>();
		grnd = GetComponentInChildren<GroundCheck>();
		
		// Keeps the original step sounds so RestoreStepSounds can put them back. With one clip,
		// both kept sounds are that clip.
		if(steps.Length > 0)
		{
			savedStepSounds[0] = steps[0];
			savedStepSounds[1] = steps[steps.Length > 1 ? 1 : 0];
			savedStepSounds[2] = GetComponentInChildren<GroundCheck>().groundSound;
		}

		if(PlayerPrefs.GetInt("mutator") == 2)
		{
			maxSpeed *= 0.75f;
			rollForce = 7f;
			GameData.block = true;
		}

		// Bonuses add before scaling; with mutator 3 and item 5, mul is 1.25, so maxSpeed 8
		// becomes 10. Mutator 2's 0.75 cannot combine with mutator 3 since both read the same key.
		float mul = 1f;

		if(PlayerPrefs.GetInt("mutator") == 3)
			mul += 0.18f;
		if(PlayerPrefs.GetInt("item") == 5)
			mul += 0.07f;

		maxSpeed *= mul;

		if(PlayerPrefs.GetInt("mutator") != 3)
			Destroy(windsteps);

		if(PlayerPrefs.GetInt("mutator") != 4 && PlayerPrefs.GetInt("item") == 3)
			allowDj = true;
	}

	public void StepSound()
	{
		// The int overload of Random.Range excludes its upper bound, so any clip in steps can be
		// picked.
		CustomAudio.PlayClipAt(steps[Random.Range(0, steps.Length)], this.transform.position, 0.6f);
	}

	public void RestoreStepSounds()
	{
		steps[0] = savedStepSounds[0];
		steps[steps.Length > 1 ? 1 : 0] = savedStepSounds[1];
		GetComponentInChildren<GroundCheck>().groundSound = savedStepSounds[2];
	}

	void Update()
	{
		if(Input.GetKey(KeyCode.LeftAlt) && Input.GetKey(KeyCode.Q) && Input.GetKeyDown(KeyCode.R))
		{
			GetComponent<HitPoints>().invul = true;
		}

		// A roll is not overwritten by the walking velocity below, so this removes the wind added
		// at the end of the previous frame and keeps it from piling up.
		if(anim.GetFloat("roll") == 2f)
		{
			rb.velocity -= wind;
		}

		// Read again every frame so a changed setting applies at once.
		alwaysRun = PlayerPrefs.GetInt("alwaysRun");

		if(!Input.GetKey(CustomInput.keys[0]) && !Input.GetKey(CustomInput.keys[1]) && Input.GetAxis("Vertical") == 0 && anim.GetFloat("roll") != 2f)
		{
			anim.SetFloat("roll", 0f);
		}

		if(Mathf.Abs(rb.velocity.y) > 0.05f)
		{
			anim.SetInteger("vSpeed", (int)rb.velocity.y);
		}
		else
		{
			anim.SetInteger("vSpeed", 0);
		}

		// Crouching and looking up are only allowed while grounded, idle, unpaused and not
		// pressing jump, attack, special or keys 5, 6 and 8.
		if(onGround && !action && !Input.GetKey(CustomInput.keys[8]) && !Input.GetKey(CustomInput.keys[5]) && !Input.GetKey(CustomInput.keys[6]) && Input.GetAxis("Jump") == 0f && Input.GetAxis("Attack") == 0f && Input.GetAxis("Special") == 0f && !anim.GetBool("Jump") && Time.timeScale != 0f)
		{
			if(Input.GetKey(CustomInput.keys[1]) || Input.GetAxis("Vertical") < 0f)
			{
				// run comes from the previous frame; roughly ten frames of full-speed running
				// bring it to 1, and pressing down then rolls instead of crouching.
				if(run < 1f && anim.GetFloat("roll") != 2f)
				{
					rb.velocity = new Vector2(0f, rb.velocity.y);
					anim.SetFloat("roll", 1f);
					rb.velocity += addSpeed;

					// Looking down first snaps an upward look to 0, then lowers it by 2 per second
					// until it passes -3.5, about 1.75 s.
					if(cam.lookModifier > 0f)
					{
						cam.lookModifier = 0f;
					}

					if(cam.lookModifier > -3.5f)
					{
						cam.lookModifier -= Time.deltaTime * 2f;
					}

					// Charge only builds while crouching with a nonzero fox; after 1 s the jump
					// uses the charged branch below.
					if(fox != 0f)
					{
						chargeTime += Time.deltaTime;
					}
				}
				else
				{
					if(fox == 0f)
					{
						CustomAudio.PlayClipAt(jumpSound, this.transform.position, 1f);
						rb.velocity = new Vector2(0f, rb.velocity.y);
						float facing = 1f;

						if(!isRight)
						{
							facing = -1f;
						}

						rb.AddForce(new Vector2(rollForce * facing, 0f), ForceMode2D.Impulse);
						run = 0f;
						action = true;
						// The roll ends 0.35 s later, when GetUp clears action and roll.
						Invoke("GetUp", 0.35f);
						anim.SetFloat("roll", 2f);
					}
				}
			}
			else if(Input.GetKey(CustomInput.keys[0]) || Input.GetAxis("Vertical") > 0.9f)
			{
				rb.velocity = new Vector2(addSpeed.x, rb.velocity.y);
				anim.SetFloat("roll", 3f);

				if(cam.lookModifier < 0f)
				{
					cam.lookModifier = 0f;
				}

				if(cam.lookModifier < 3.5f)
				{
					cam.lookModifier += Time.deltaTime * 2f;
				}
			}
		}
		else
		{
			if(anim.GetFloat("roll") != 2f)
				anim.SetFloat("roll", 0f);
		}

		if(isJump)
		{
			chargeTime = 0f;
		}

		// With neither up nor down held, the camera eases back by 0.2 per frame and snaps to 0
		// when close, so 0.5 goes 0.3, 0.1, then 0.
		if(!Input.GetKey(CustomInput.keys[0]) && !Input.GetKey(CustomInput.keys[1]) && Input.GetAxis("Vertical") == 0 && Time.timeScale != 0f)
		{
			chargeTime = 0;

			if(cam.lookModifier != 0f)
			{
				if(cam.lookModifier > 0f)
				{
					cam.lookModifier -= 0.2f;
				}
				else
				{
					cam.lookModifier += 0.2f;
				}

				if(Mathf.Abs(cam.lookModifier) < 0.2f)
				{
					cam.lookModifier = 0f;
				}
			}
		}

		float buff = 1f;
		// Running doubles speed, or gives 1.4 while isJump is set. With alwaysRun on, the next
		// block turns holding dash back into walking speed.
		if((Input.GetKey(CustomInput.keys[4]) || Input.GetAxis("Dash") != 0f || alwaysRun == 1))
		{
			if(canRun && Time.timeScale != 0f)
			{
				buff = 2f;

				if(isJump)
				{
					buff = 1.4f;
				}

				AchievChecking.run = 1;
			}
		}

		if(Input.GetKey(CustomInput.keys[4]) || Input.GetAxis("Dash") != 0f)
		{
			if(alwaysRun == 1 && canRun && Time.timeScale != 0f)
			{
				buff = 1f;
			}
		}

		float dir = 0;
		if(Input.GetKey(CustomInput.keys[3]) || (Input.GetAxis("Horizontal") > 0f && Time.timeScale != 0f))
		{
			dir = 1f;
		}

		// Checked after right, so left wins when both are held.
		if(Input.GetKey(CustomInput.keys[2]) || (Input.GetAxis("Horizontal") < 0f && Time.timeScale != 0f))
		{
			dir = -1f;
		}

		float moveInput = dir * buff;

		// run builds only while running at the full 2x on the ground and outside any roll state.
		if(Mathf.Abs(moveInput) >= 2f && !isJump && anim.GetFloat("roll") == 0)
		{
			run += 0.1f;
			Invoke("RunRefresh", 1f);
		}
		else
		{
			run = 0f;
		}

		if(anim.GetFloat("roll") == 0)
		{
			if(!action)
			{
				// On diagonal ground, with no jump pressed, vertical speed is set to 0 rather than
				// kept.
				if(anim.GetBool("diag") && anim.GetBool("ground") && !Input.GetKey(CustomInput.keys[8]) && Input.GetAxis("Jump") == 0f && Time.timeScale != 0f)
				{
					rb.velocity = new Vector2(moveInput * maxSpeed, 0f);
				}
				else
				{
					rb.velocity = new Vector2(moveInput * maxSpeed, rb.velocity.y);
				}

				if(Time.timeScale != 0f)
				{
					anim.SetFloat("Speed", Mathf.Abs(moveInput));
				}
				else
				{
					anim.SetFloat("Speed", 0f);
				}
			}
			else
			{
				rb.velocity = new Vector2(0f, rb.velocity.y);
			}
			// Added after the velocity is replaced so that addSpeed is not lost.
			rb.velocity += addSpeed;
		}

		if(maxSpeed == 0)
		{
			anim.SetFloat("Speed", 0f);
		}

		rb.velocity += wind;

		if(action)
		{
			anim.SetFloat("Speed", 0f);
		}

		if((moveInput > 0 && !isRight && !action) || (moveInput < 0 && isRight && !action && Time.timeScale != 0f))
		{
			isRight = !isRight;
			CmdFlip(isRight);
		}

		// Releasing jump ends the jump only if jumpAx passed a quarter of jumpForce. With
		// jumpForce 16 the threshold is 4, so a one-frame tap (2.4 plus one step) leaves a new
		// jump possible.
		if(!Input.GetKey(CustomInput.keys[8]) && Input.GetAxis("Jump") == 0)
		{
			if(jumpAx > jumpForce / 4)
			{
				isJump = true;
			}
			jumpAx = 0;
			dj = false;
		}

		if(isJump)
		{
			jumpAx = 0;
			if(Input.GetKey(CustomInput.keys[8]) || (Input.GetAxis("Jump") != 0f && playerCamera.buttonCd == false))
			{
				// Needs a fresh press after the ground jump (dj cleared) and gives a fixed upward
				// speed of 12 once.
				if(!dj && !doubleJump && allowDj && Time.timeScale != 0f)
				{
					doubleJump = true;
					rb.velocity = new Vector2(rb.velocity.x, 12f);
					fire1.GetComponent<SpriteRenderer>().enabled = true;
					fire2.GetComponent<SpriteRenderer>().enabled = true;
					Invoke("FireOff", 0.25f);
					CustomAudio.PlayClipAt(djumpSound, this.transform.position, 1f);
				}
			}
		}

		if(!Input.GetKey(CustomInput.keys[8]) && Input.GetAxis("Jump") == 0)
		{
			canJump = false;
		}

		if(PlayerPrefs.GetInt("item") == 4 && anim.GetFloat("roll") == 2f)
		{
			spikedBoots.enabled = true;
		}
		else
		{
			spikedBoots.enabled = false;
		}

		// The glider only acts while falling faster than 1 unit per second and item is 5. Any
		// other case closes it and restores gravity 1.
		if(rb.velocity.y < -1f)
		{
			if(Input.GetKey(CustomInput.keys[9]) || Input.GetAxis("Item") != 0f)
			{
				if(!grnd.onGround && PlayerPrefs.GetInt("item") == 5 && Time.timeScale != 0f)
				{
					// gliderState is 0 when the glider is closed, 1 while it opens, and 2 once
					// OpenParich runs 0.2 s later. Gliding only slows the fall in state 2.
					if(gliderState == 0)
					{
						gliderState = 1;
						parich.gameObject.GetComponent<Animator>().SetTrigger("open");
						Invoke("OpenParich", 0.2f);
						parich.enabled = true;
					}

					if(gliderState == 2)
					{
						// Falling speed is divided by 3 but kept at -1.05 or lower, so -6 becomes
						// -2 and -2.4 becomes -1.05.
						float y = (rb.velocity.y / 3f);
						if(y > -1f)
						{
							y = -1.05f;
						}
						rb.velocity = new Vector2(rb.velocity.x * 0.5f, y);
						rb.gravityScale = 0.2f;
						rb.velocity += wind * 1.5f;
					}
				}
				else
				{
					if(gliderState != 0)
					{
						parich.gameObject.GetComponent<Animator>().SetTrigger("close");
					}
					gliderState = 0;
					rb.gravityScale = 1f;
				}
			}
			else
			{
				if(gliderState != 0)
				{
					parich.gameObject.GetComponent<Animator>().SetTrigger("close");
				}
				gliderState = 0;
				rb.gravityScale = 1f;
			}
		}
		else
		{
			if(gliderState != 0)
			{
				parich.gameObject.GetComponent<Animator>().SetTrigger("close");
			}
			gliderState = 0;
			rb.gravityScale = 1f;
		}
		
		if(Input.GetKey(CustomInput.keys[8]) || Input.GetAxis("Jump") != 0)
		{
			// The first press frame sets jumpAx to 2.4 and plays the sound. Each later frame adds
			// 55 per second, and Jump applies jumpAx as upward speed until it reaches jumpForce;
			// canJump and isJump then stop the ramp.
			if(!isJump && !action && anim.GetFloat("roll") <= 1f && !canJump && !playerCamera.buttonCd && Time.timeScale != 0f)
			{
				dj = true;
				if(jumpAx < 2.4f)
				{
					CustomAudio.PlayClipAt(jumpSound, this.transform.position, 1f);
					jumpAx = 2.4f;
				}

				if(jumpAx < jumpForce || (chargeTime >= 1f && rb.velocity.y < jumpForce * fox))
				{
					if(chargeTime < 1f)
					{
						jumpAx += Time.deltaTime * 55f;
					}
					else
					{
						// Charged jump: each frame adds jumpForce/5*fox*1.4 until upward speed
						// reaches jumpForce*fox. With jumpForce 10 and fox 2 it adds 5.6 per frame
						// until the speed reaches 20.
						jumpAx += (jumpForce / 5) * fox * 1.4f;
					}
					Jump(jumpAx);
				}
				else
				{
					canJump = true;
					isJump = true;
				}
			}
		}
	}
	void OpenParich()
	{
		gliderState = 2;
	}

	void FireOff()
	{
		fire1.GetComponent<SpriteRenderer>().enabled = false;
		fire2.GetComponent<SpriteRenderer>().enabled = false;
	}

	void GetUp()
	{
		// Velocity is zeroed only when vertical speed is exactly 0, so a roll ending in the air
		// keeps its momentum.
		if(rb.velocity.y == 0f)
			rb.velocity = Vector2.zero;

		action = false;
		
		anim.SetFloat("roll", 0f);
	}

	void FixedUpdate()
	{
		Slope();

		// A fall faster than GameData.maxSpeed is set to GameData.maxSpeed plus 1 downward; with
		// 20, a speed of -25 becomes -21.
		if(rb)
		if (rb.velocity.y < GameData.maxSpeed * -1)
		{
			rb.velocity = new Vector2(rb.velocity.x, (GameData.maxSpeed + 1) * -1);
		}
	}

	void Jump(float jumpSpeed)
	{
		// Tests the field jumpAx but applies the argument; Update passes jumpAx, so both match.
		if (jumpAx > 2)
		{
			rb.velocity = new Vector2(rb.velocity.x, jumpSpeed);
		}
	}


	/// <summary>
	/// Sets the sign of localScale.x from isRight and keeps its size; Update toggles isRight before
	/// calling this.
	/// </summary>
	public void CmdFlip(bool facingRight)
	{
		if(isRight)
		{
			Vector3 t = this.transform.localScale;
			t.x = 1f * Mathf.Abs(t.x);
			this.transform.localScale = t;
		}
		else
		{
			Vector3 t = this.transform.localScale;
			t.x = -1f * Mathf.Abs(t.x);
			this.transform.localScale = t;
		}
	}

	void RunRefresh()
	{
		canRun = true;
	}

	void Spawn()
	{
		GetComponentInChildren<Effector>().Spawn(0);
	}

	public void Teleport(Vector2 pos)
	{
		this.transform.position = pos;
	}

	/// <summary>
	/// Deals 2 damage, or 4 with item 4 unless mutator is 4, and passes this player's HitPoints id.
	/// </summary>
	public void CmdDamage(GameObject target)
	{
		noDamage = false;
		float dmg = 2;
		if(PlayerPrefs.GetInt("item") == 4 && PlayerPrefs.GetInt("mutator") != 4)
		{
			dmg = 4f;
		}
		target.GetComponent<HitPoints>().TakeDamage(dmg, 12f, this.GetComponent<HitPoints>().id, 0f, string.Empty);
	}

	/// <summary>
	/// Damages the parent of the given object, not the object itself.
	/// </summary>
	public void Chacha(GameObject child)
	{
		CmdDamage(child.transform.parent.gameObject);
	}

	public void PlaySound(AudioClip sound)
	{
		CustomAudio.PlayClipAt(sound, this.transform.position, 1);
	}

	void OnTriggerEnter2D(Collider2D other)
	{
	}

	void OnTriggerExit2D(Collider2D other)
	{
	}
	
	/// <summary>
	/// Each physics step resets the constraints and the slope flag, then casts 0.5 units down
	/// against diagGround. A normal with x between 0.1 and 1 counts as a slope. If jump is not
	/// held, the body is pushed down, grnd is marked grounded, and with no horizontal input X is
	/// frozen so the body stays in place. isJump is cleared in either case, so a new jump can
	/// start.
	/// </summary>
	void Slope()
	{
		rb.constraints = RigidbodyConstraints2D.FreezeRotation;
		anim.SetBool("slope", false);

		RaycastHit2D hit = Physics2D.Raycast(this.transform.position, -Vector2.up, 0.5f, diagGround);

		if (hit.collider != null)
		{
			if (Mathf.Abs(hit.normal.x) > 0.1f)
			{
				if (Mathf.Abs(hit.normal.x) < 1)
				{
					anim.SetBool("slope", true);

					if (!Input.GetKey(CustomInput.keys[8]) && Input.GetAxis("Jump") == 0)
					{
						rb.velocity += new Vector2(0, -1);
						grnd.onGround = true;
						if(!Input.GetKey(CustomInput.keys[3]) && Input.GetAxis("Horizontal") == 0 && !Input.GetKey(CustomInput.keys[2]))
						{
							rb.constraints = RigidbodyConstraints2D.FreezePositionX | RigidbodyConstraints2D.FreezeRotation;
						}
					}
					isJump = false;
				}
			}
		}
	}

	public void Footsteps()
	{
		
	}
}
