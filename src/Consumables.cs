/*
 * Sets up and fires a player's consumable and item abilities from the "cons" and "item" values in
 * PlayerPrefs. Start uses those values to set the charge count, allow or hide the block shield,
 * and keep or remove the parachute. Each frame, Update reads the Special and Item inputs. When the
 * player is on the ground and not already in an action, it sets the Animator "special" float, sets
 * scr.action and spends a charge. The aim offsets chosen at that moment stay in fields for
 * SpawnCons and Banana, which launch objects from spawner. Leaving the ground clears the special
 * through Refresh, while cons 5 gives a timed invulnerability ended by StopInvul.
 */
using UnityEngine;
using System.Collections;

public class Consumables : MonoBehaviour {
    Animator anim;
    PlatformerController scr;
    public Texture2D[] icons;
    public Texture2D[] iconsItems;
    public int amount;
    public GameObject spawner;
    public GUISkin skin;
    HitPoints hp;
    /// <summary>
    /// Set when the cons 5 effect fires and cleared by StopInvul, so holding Special cannot trigger
    /// it again during the 2-second window.
    /// </summary>
    bool cd;

    public GameObject banana;
    /// <summary>
    /// Aim offsets picked from direction input when a special starts; SpawnCons and Banana add them
    /// to the launch velocity, so they use the values from the most recently started special.
    /// </summary>
    float xMod;
    float yMod;
    PlayerCamera playerCamera;

    public AudioClip amulet;

    /// <summary>
    /// Set in Start only when item is 6; it gates the Item-button block pose in Update.
    /// </summary>
    public bool allowBlock;

    /// <summary>
    /// Delay before GameData.block turns true again after ForceShield; it grows by 5 on each call,
    /// so the first three waits are 15, 20 and 25 seconds.
    /// </summary>
    float forceShieldCooldown = 15f;
    public GameObject backich;

    public GameObject parachute;

    void Start() {
        // With mutator 4 the component is disabled and Update stops running, but the rest of Start
        // still executes.
        if (PlayerPrefs.GetInt("mutator") == 4) { this.enabled = false; }

        playerCamera = Camera.main.GetComponent<PlayerCamera>();

        hp = GetComponent<HitPoints>();
        anim = GetComponent<Animator>();

        scr = GetComponentInParent<PlatformerController>();
        //Для сумки с фишками

        switch (PlayerPrefs.GetInt("cons")) {
            // Charges for each cons value; a value not listed here, 0 included, leaves amount at
            // its serialized value.
            case 1:
                amount = 1;
                break;
            case 2:
                amount = 1;
                break;
            case 3:
                amount = 3;
                break;
            case 4:
                amount = 5;
                break;
            case 5:
                amount = 2;
                break;
                case 6:
                amount = 6;
                break;
            case 7:
                amount = 1;
                break;
        }

        // Item 2 doubles the charges, and cons 7 then gets one more: 1 becomes 2 and then 3, while
        // cons 4 goes from 5 to 10.
        if (PlayerPrefs.GetInt("item") == 2) {
            amount *= 2;

            if (PlayerPrefs.GetInt("cons") == 7) {
                amount+=1;
            }
        }

        if (PlayerPrefs.GetInt("item") == 6) {
            allowBlock = true;
        } else {
            // Without item 6 the object named shield stays in the scene but is tinted fully
            // transparent.
            GameObject.Find("shield").GetComponent<SpriteRenderer>().color = new Color(0, 0, 0, 0);
        }

        if (PlayerPrefs.GetInt("item") != 5) {
            // The parachute is removed unless item is 5; the check lets the field be left
            // unassigned.
            if (parachute) {
                Destroy(parachute);
            }
        }
    }

    void Lolik() {
        Destroy(backich);
    }

    public void ForceShield() {
        // Spawns the effect half a unit up and parents it so that it follows this object.
        Instantiate(Resources.Load<GameObject>("effects/forceShield"), transform.position + new Vector3(0f, 0.5f, 0f), Quaternion.identity).transform.SetParent(transform);
        GameData.block = false;
        // The cooldown is read before the increment, so this call waits the old value and the next
        // call waits 5 seconds longer.
        StartCoroutine(ForceShieldRefresh(forceShieldCooldown));
        forceShieldCooldown += 5f;
    }
    IEnumerator ForceShieldRefresh(float time) {
        yield return new WaitForSeconds(time);
        GameData.block = true;
    }

	/// <summary>
	/// Runs five checks in order: releasing the block pose, starting the Item-button block,
	/// starting a Special consumable, resetting when airborne, and the cons 5 effect.
	/// </summary>
	void Update () {
        //Рефрешит спешел если нету "абилка заряжена"
        if (!Input.GetKey(CustomInput.keys[6]) && Input.GetAxis("Special") == 0 && GetComponent<Animator>().GetFloat("special") == 7 && !playerCamera.buttonCd) {
            // Releasing every special input ends the block pose (special 7) and frees the action
            // lock. While playerCamera.buttonCd is set, the pose is held.
            scr.action = false;
            GetComponent<Animator>().SetFloat("special", 0);
        }
        if (Input.GetKey(CustomInput.keys[9]) || Input.GetAxis("Item") != 0) {
            // Block starts only on the ground, outside another action, without Jump held, with
            // allowBlock set and while time is not paused (timeScale 0).
            if (!scr.action && scr.onGround && !Input.GetKey(CustomInput.keys[8]) && Input.GetAxis("Jump") == 0 && !playerCamera.buttonCd && allowBlock && Time.timeScale != 0) {
                anim.SetFloat("roll", 0);
                // A nonzero vertical addSpeed replaces the whole velocity; otherwise only x is
                // replaced and the current y is kept, e.g. addSpeed (3,0) with velocity (5,-2)
                // gives (3,-2).
                if (scr.addSpeed.y!=0) {
                    GetComponent<Rigidbody2D>().velocity = scr.addSpeed;
                } else {
                    GetComponent<Rigidbody2D>().velocity = new Vector2(scr.addSpeed.x, GetComponent<Rigidbody2D>().velocity.y);
                }
                scr.action = true;
                GetComponent<Animator>().SetFloat("special", 7);
            }
        }
        //Изменения и эффекты предметов
        if (Input.GetKey(CustomInput.keys[6]) || Input.GetAxis("Special") != 0) {
            //Cooldown checking
            if (!scr.action && scr.onGround && !Input.GetKey(CustomInput.keys[8]) && Input.GetAxis("Jump") == 0 && !playerCamera.buttonCd && Time.timeScale != 0) {

                //настройка силы абилки в завимости от направления клавишь
                if (Input.GetKey(CustomInput.keys[3]) || Input.GetAxis("Horizontal")>0) {
                    // Horizontal input gives an offset of 4 in that direction, unless down input
                    // overrides it below.
                    xMod = 4;
                } else if (Input.GetKey(CustomInput.keys[2]) || Input.GetAxis("Horizontal") < 0) {
                    xMod = -4;
                } else { xMod = 0; }

                if (Input.GetKey(CustomInput.keys[0]) || Input.GetAxis("Vertical") > 0) {
                    yMod = 6;
                } else if (Input.GetKey(CustomInput.keys[1]) || Input.GetAxis("Vertical") < 0) {
                    yMod = -6;

                    // Down input sets yMod to -6 and forces xMod to 7 against the facing: facing
                    // right gives -7, facing left gives 7.
                    float xDir = -1;
                    if (!GetComponent<PlatformerController>().isRight) {
                        xDir = 1;
                    }

                    xMod = 7 * xDir;
                } else { yMod = 0; }

                //Выбор айтема у игрока
                switch (PlayerPrefs.GetInt("cons")) {
                    // Each listed cons value with charges left sets the animator special float: 1
                    // and 7 give 1, 2 to 4 give their own number, and 6 gives 5. Cons 5 is handled
                    // by the last check in Update instead.
                    case 0:
                        break;
                    case 1:
                        //For Hockey Man
                        //Конкретная настройка
                        if (amount>0) {
                            anim.SetFloat("roll", 0);
                            if (scr.addSpeed.y != 0) {
                                GetComponent<Rigidbody2D>().velocity = scr.addSpeed;
                            } else {
                                GetComponent<Rigidbody2D>().velocity = new Vector2(scr.addSpeed.x, GetComponent<Rigidbody2D>().velocity.y);
                            }

                            GetComponent<Animator>().SetFloat("special",1);
                            scr.action = true;
                            // The charge is spent when the animation starts, not when an object
                            // spawns.
                            amount--;
                        }
                        break;
                    case 2:
                        if (amount > 0) {
                            anim.SetFloat("roll", 0);
                            if (scr.addSpeed.y != 0) {
                                GetComponent<Rigidbody2D>().velocity = scr.addSpeed;
                            } else {
                                GetComponent<Rigidbody2D>().velocity = new Vector2(scr.addSpeed.x, GetComponent<Rigidbody2D>().velocity.y);
                            }
                            GetComponent<Animator>().SetFloat("special", 2);
                            scr.action = true;
                            amount--;
                        }
                        break;
                    case 3:
                        if (amount > 0) {
                            anim.SetFloat("roll", 0);
                            if (scr.addSpeed.y != 0) {
                                GetComponent<Rigidbody2D>().velocity = scr.addSpeed;
                            } else {
                                GetComponent<Rigidbody2D>().velocity = new Vector2(scr.addSpeed.x, GetComponent<Rigidbody2D>().velocity.y);
                            }
                            GetComponent<Animator>().SetFloat("special", 3);
                            scr.action = true;
                            amount--;
                        }
                        break;
                    case 4:
                        if (amount > 0) {
                            anim.SetFloat("roll", 0);
                            if (scr.addSpeed.y != 0) {
                                GetComponent<Rigidbody2D>().velocity = scr.addSpeed;
                            } else {
                                GetComponent<Rigidbody2D>().velocity = new Vector2(scr.addSpeed.x, GetComponent<Rigidbody2D>().velocity.y);
                            }
                            GetComponent<Animator>().SetFloat("special", 4);
                            scr.action = true;
                            amount--;
                        }
                        break;
                    case 6:
                        if (amount > 0) {
                            anim.SetFloat("roll", 0);
                            if (scr.addSpeed.y != 0) {
                                GetComponent<Rigidbody2D>().velocity = scr.addSpeed;
                            } else {
                                GetComponent<Rigidbody2D>().velocity = new Vector2(scr.addSpeed.x, GetComponent<Rigidbody2D>().velocity.y);
                            }
                            GetComponent<Animator>().SetFloat("special", 5);
                            scr.action = true;
                        }
                        break;
                    case 7:
                        //For Hockey Man
                        //Конкретная настройка
                        if (amount > 0) {
                            anim.SetFloat("roll", 0);
                            if (scr.addSpeed.y != 0) {
                                GetComponent<Rigidbody2D>().velocity = scr.addSpeed;
                            } else {
                                GetComponent<Rigidbody2D>().velocity = new Vector2(scr.addSpeed.x, GetComponent<Rigidbody2D>().velocity.y);
                            }

                            GetComponent<Animator>().SetFloat("special", 1);
                            scr.action = true;
                            amount--;
                        }
                        break;
                }
            }
        }
        // Leaving the ground, by the animator's ground flag, cancels any started special. Every
        // pending Invoke on this component is cancelled too, except with cons 5, whose pending
        // StopInvul must still run to end invulnerability.
        if (!anim.GetBool("ground")) {
            GetComponentInParent<Animator>().SetFloat("special",0);
            if (PlayerPrefs.GetInt("cons") != 5) {
                CancelInvoke();
            }
            Refresh();
        }

        if (Input.GetKey(CustomInput.keys[6]) || Input.GetAxis("Special") != 0) {
            // Unlike the switch above, this needs neither ground contact nor freedom from another
            // action; cd blocks a retrigger while the key is held.
            if (!cd && PlayerPrefs.GetInt("cons") == 5 && !playerCamera.buttonCd && Time.timeScale != 0 && amount>0) {
                //Для амулета
                CustomAudio.PlayClipAt(amulet, transform.position, 1);
                // Pending InvulRefresh and Blink invokes on hp are cancelled before invul is set,
                // and k is refilled to kMax.
                hp.CancelInvoke("InvulRefresh");
                hp.invul = true;
                Invoke("StopInvul", 2f);
                hp.k = hp.kMax;
                hp.CancelInvoke("Blink");
                amount -= 1;
                cd = true;
                // The translucent tint marks the effect until StopInvul restores opaque white.
                GetComponent<SpriteRenderer>().color = new Color(0.06f, 0.82f, 0.96f, 0.56f);
            }
        }
	}

    /// <summary>
    /// Invoked 2 seconds after the cons 5 effect; it clears invul, the reuse lock and the tint
    /// together.
    /// </summary>
    void StopInvul() {
        hp.invul = false;
        cd = false;
        GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
    }

    /// <summary>
    /// Shared by the airborne reset in Update; it drops the special float and frees scr.action.
    /// </summary>
    void Refresh() {
        GetComponentInParent<Animator>().SetFloat("special",0);
        scr.action = false;
    }

    /// <summary>
    /// Spawns item at spawner and overrides the HeadEffects force only when the camera's
    /// customForce is nonzero. Launch velocity is (direction*8 + xMod, 4 + yMod): facing right with
    /// no input gives (8,4), and up input alone sets direction to 0, giving (0,10). With cons 2,
    /// the spawned object keeps its own velocity.
    /// </summary>
    void SpawnCons(GameObject item) {
        GameObject curr = Instantiate(item, spawner.transform.position, Quaternion.identity);
        if (curr.GetComponentInChildren<HeadEffects>() && Camera.main.GetComponent<PlayerCamera>().customForce != 0) {
            curr.GetComponentInChildren<HeadEffects>().force = Camera.main.GetComponent<PlayerCamera>().customForce;
        }
        if (curr.GetComponent<Rigidbody2D>()) {
            float direction = 1;
            if (!GetComponent<PlatformerController>().isRight) {
                direction = -1;
            }
            if (xMod == 0 && yMod != 0) {
                direction = 0;
            }
            if (PlayerPrefs.GetInt("cons") != 2) {
                curr.GetComponent<Rigidbody2D>().velocity = new Vector2(direction * 8 + xMod, 4 + yMod);
            }
        }
    }

    /// <summary>
    /// With more than one charge it spawns item flat at 13 units per second along the facing;
    /// otherwise it spawns the banana prefab with the aimed velocity. It then takes two charges, or
    /// clears amount to 0 when fewer remain: 3 becomes 1, and 1 becomes 0.
    /// </summary>
    void Banana(GameObject item) {
        GameObject curr;
        if (amount>1) {
            curr = Instantiate(item, spawner.transform.position, Quaternion.identity);
        } else {
            curr = Instantiate(banana, spawner.transform.position, Quaternion.identity);
        }
        if (curr.GetComponent<Rigidbody2D>()) {
            float direction = 1;
            if (!GetComponent<PlatformerController>().isRight) {
                direction = -1;
            }

            if (amount>1) {
                curr.GetComponent<Rigidbody2D>().velocity = new Vector2(direction * 13, 0);
            } else {
                curr.GetComponent<Rigidbody2D>().velocity = new Vector2(direction * 8 + xMod, 4 + yMod);
            }
        }
        
        if (amount>=2) {
            amount -= 2;
        } else {
            amount = 0;
        }
    }

    /// <summary>
    /// Same reset as Refresh, but it skips scr when no PlatformerController was found.
    /// </summary>
    public void ConsAnimationRefresh() {
        GetComponentInParent<Animator>().SetFloat("special", 0);
        if (scr) {
            scr.action = false;
        }
    }

    

}
