/*
 * A projectile or hazard that sets itself up in Start and then handles hits through one of three
 * handlers chosen by flags: isCollision uses OnCollisionEnter2D, otherwise onEnter picks
 * OnTriggerEnter2D over OnTriggerStay2D. Each handler ends the projectile on ground contact. It
 * damages objects whose HitPoints teg equals this object's tag, and zeroes damage after a hit
 * unless stat is set. GroundDestruction is the shared exit: it destroys the object and spawns
 * deathPrefab at the given point. FixedUpdate caps speed at GameData.maxSpeed.
 */
using UnityEngine;

public class Bullets : MonoBehaviour
{
    /// <summary>
    /// Selects the physical-collision handler; when false, one of the two trigger handlers runs
    /// instead.
    /// </summary>
    public bool isCollision;
    public float speed;
    public float vspeed;
    /// <summary>
    /// When true, ground contact does not destroy it and damage is not zeroed after a hit, so it
    /// keeps hurting.
    /// </summary>
    public bool stat;
    public float damage;
    public GameObject deathPrefab;
    public float destroyTime;
    public int id;
    public float scaleFactor;
    /// <summary>
    /// Maximum vertical distance for a hit to count; 0 turns the check off.
    /// </summary>
    public float iso;
    public bool onlyFalling;
    public float rotation;
    public float angularMove;
    /// <summary>
    /// -1 mirrors the sprite in Start, and 3 with nonzero speed turns it 90 degrees;
    /// OnTriggerEnter2D also passes this value to TakeDamage for non-player bullets.
    /// </summary>
    public float direct = 1f;
    /// <summary>
    /// On a hit, instead of being destroyed, it deals 100 damage to its own parent HitPoints.
    /// </summary>
    public bool oneSHot;
    public bool final;
    /// <summary>
    /// Delay in seconds before Ench enables child BoxCollider2Ds; 0 means it is never scheduled.
    /// </summary>
    public float enableCollider;
    Rigidbody2D rb;
    public bool onEnter;
    public bool animRandomizer;
    Animator anim;
    public bool persist;
    public float animationSpeed;
    /// <summary>
    /// When above 0, the spawned Follower takes it as animationSpeed and has its speed multiplied
    /// by slime * 1.25, so slime 2 gives 2.5 times the speed.
    /// </summary>
    public float slime; 
    /// <summary>
    /// Horizontal velocity captured once in Start and passed to TakeDamage; it stays 0 without a
    /// Rigidbody2D or with shieldPenetrate.
    /// </summary>
    float direction;
    /// <summary>
    /// Gates all hit handling in the three handlers; ground contact is not affected.
    /// </summary>
    public bool ready = true;
    /// <summary>
    /// GroundDestruction also damages the parent HitPoints when this is set.
    /// </summary>
    public bool drisnya;
    public bool dodgeable;
    public bool destroyable = true;
    public bool shieldPenetrate;
    public bool ignoreMaxSpeed; 

    void Start()
    {
        // GetInt returns 0 for a missing key, so dodgeable is forced off unless the stored mutator
        // is 3.
        if (PlayerPrefs.GetInt("mutator") != 3)
            dodgeable = false;
            if (GetComponent<AudioSource>())
            {
                GetComponent<AudioSource>().minDistance = CustomAudio.min;
                GetComponent<AudioSource>().maxDistance = CustomAudio.max;
            }
            anim = GetComponent<Animator>();
            // An Animator must be present whenever animationSpeed is above 0.
            if (animationSpeed > 0)
            {
                anim.speed = animationSpeed;
            }

            // Timed destruction is scheduled only for objects that also carry Isometric.
            if (GetComponent<Isometric>() && destroyTime != 0)
                Destroy(gameObject, destroyTime);

            if (animRandomizer)
            {
                anim = GetComponent<Animator>();
                // Starts the state at a random normalized time so several copies do not animate in
                // step.
                anim.Play("322", 0, Random.Range(0f, 1f));
            }

            if (enableCollider != 0)
                Invoke("Ench", enableCollider);

        // At night the camera's shd material goes onto this and child sprite renderers; NoShadow
        // on the root skips all of them, and on a child only skips that child.
        if (Camera.main.GetComponent<PlayerCamera>() && Camera.main.GetComponent<PlayerCamera>().nightTIme) if (!GetComponent<NoShadow>())
            {
                if (GetComponent<SpriteRenderer>())
                    GetComponent<SpriteRenderer>().material = Camera.main.GetComponent<PlayerCamera>().shd;
                foreach (SpriteRenderer item in GetComponentsInChildren<SpriteRenderer>())
                {
                    if (!item.gameObject.GetComponent<NoShadow>())
                        item.material = Camera.main.GetComponent<PlayerCamera>().shd;
                }
            }

            // AddTorque and the gravityScale checks in OnCollisionEnter2D rely on this
            // Rigidbody2D.
            rb = GetComponent<Rigidbody2D>();

        if (direct == -1)
        {
            Vector3 s = transform.localScale;
            // Forces a negative x scale whatever the prefab's sign, so a scale of 0.5 becomes
            // -0.5.
            s.x = direct * Mathf.Abs(s.x);
            transform.localScale = s;
        }

        if (direct == 3 && speed != 0)
        {                
            transform.Rotate(new Vector3(0, 0, 90));
        }

        // Runs after mirroring, so a mirrored bullet with x scale -0.5 gets scaleFactor -0.5 and
        // its death effect comes out mirrored too.
        if(scaleFactor == 0)
            scaleFactor = transform.localScale.x;

        if(angularMove != 0)
        {
            rb.AddTorque(angularMove);
        }

        // Added on top of any 90-degree turn above, so the two angles sum.
        transform.Rotate(new Vector3(0, 0, rotation));
        
        if (rb && !shieldPenetrate)
        {
            // A snapshot from Start; later changes in velocity are not reflected in the damage
            // direction.
            direction = rb.velocity.x;
        }
        }
    void Ench()
    {
        // GetComponentsInChildren includes this object's own BoxCollider2D.
        foreach (BoxCollider2D item in GetComponentsInChildren<BoxCollider2D>())
        {
            item.enabled = true;
        }
    }
         void OnCollisionEnter2D(Collision2D collision)
        {
            if (isCollision)
            {
                if (collision.gameObject.tag == "ground" && destroyable && !stat)
                {
                        if (!onlyFalling || (onlyFalling && GetComponent<Rigidbody2D>().velocity.y < 0))
                        {
                            // Falls back to the object's own position when the collision reports
                            // no contact points.
                            Vector3 pos = transform.position;
                        if (collision.contacts.Length > 0)
                            pos = collision.contacts[0].point;
                        // With no horizontal speed, the effect keeps the projectile's x and takes
                        // the ground's y; if the next case also holds, it overrides this one.
                        if (speed == 0)
                        {
                            pos = new Vector3(transform.position.x, collision.contacts[0].point.y, 0);
                        }
                        if(vspeed == 0 && rb.gravityScale==0)
                        {
                            pos = new Vector3(collision.contacts[0].point.x, transform.position.y, 0);
                        }
                        // Destroy takes effect at the end of the frame, so the damage check below
                        // still runs in this call.
                        GroundDestruction(pos);
                        // Particles time 262 spawns that component's deathPrefab 0.15 units below
                        // the impact point.
                        if (GetComponent<Particles>() && GetComponent<Particles>().time == 262) // атака мечом шамана
                        {
                            GameObject swordEffect = Instantiate(GetComponent<Particles>().deathPrefab, pos + Vector3.down * 0.15f, Quaternion.identity);
                            if (slime > 0)
                            {
                                swordEffect.GetComponent<Follower>().animationSpeed = slime;
                                swordEffect.GetComponent<Follower>().speed *= slime * 1.25f;
                            }
                        }
                        }
                }

                if (ready)
                    if (collision.gameObject.GetComponent<HitPoints>() != null || (collision.gameObject.layer == 15 && collision.gameObject.GetComponentInParent<HitPoints>()))
                    {
                        if (collision.gameObject.GetComponentInParent<HitPoints>().teg == gameObject.tag)
                        {
                            // With dpoint 0 the two y positions are compared, otherwise the
                            // target's y is compared with dpoint; for example, iso 0.3 with y 1.0
                            // and 1.2 gives a difference of 0.2, which counts as a hit.
                            if (iso == 0 || (iso != 0 && (GetComponentInParent<Isometric>().dpoint == 0 && Mathf.Abs(transform.position.y - collision.gameObject.transform.position.y) <= iso
                            || (Mathf.Abs(collision.gameObject.transform.position.y - GetComponentInParent<Isometric>().dpoint) <= iso && GetComponentInParent<Isometric>().dpoint != 0))))
                            {
                            if(destroyable)
                            {                            
                                Vector3 pos = collision.contacts[0].point;
                                if (speed == 0)
                                {
                                    pos = new Vector3(transform.position.x, collision.contacts[0].point.y, 0);
                                }
                                if (vspeed == 0 && rb.gravityScale == 0)
                                {
                                    pos = new Vector3(collision.contacts[0].point.x, transform.position.y, 0);
                                }
                                GroundDestruction(pos);
                            }   
                                if (!collision.gameObject.GetComponentInParent<HitPoints>().invul)
                                {
                                    // попадание в игрока в паутине
                                    if (collision.gameObject.GetComponent<PlatformerController>() && collision.gameObject.GetComponent<PlatformerController>().maxSpeed != 0 && GetComponent<Particles>()
                                        && GetComponent<Particles>().time == 263)
                                    {
                                        // The net keeps the controller and its original maxSpeed
                                        // and jumpForce before they are zeroed, and the return
                                        // skips both damage and the damage reset.
                                        GameObject net = Instantiate(GetComponent<Particles>().deathPrefab, collision.transform.position, Quaternion.identity);
                                        net.GetComponent<SpiderNet>().scr = collision.gameObject.GetComponent<PlatformerController>();
                                        net.GetComponent<SpiderNet>().spd = collision.gameObject.GetComponent<PlatformerController>().maxSpeed;
                                        net.GetComponent<SpiderNet>().jumpF = collision.gameObject.GetComponent<PlatformerController>().jumpForce;
                                        collision.gameObject.GetComponent<PlatformerController>().maxSpeed = 0;
                                        collision.gameObject.GetComponent<PlatformerController>().jumpForce = 0;
                                        collision.gameObject.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
                                        return;
                                    }
                                    else
                                        collision.gameObject.GetComponentInParent<HitPoints>().TakeDamage(damage, 0, id, direction);
                                }
                                // Zeroing damage makes any later contact deal nothing while the
                                // object still exists.
                                if (!stat)
                                    damage = 0;
                            }
                        }
                    }
            }
        }
    public void GroundDestruction(Vector3 pos)
    {
        if (drisnya) //если шипы, то убить об них надо
            GetComponentInParent<HitPoints>().TakeDamage(1, 1, 2424, 0);
        // The object survives until the frame ends, so the effect below is still spawned at pos.
        Destroy(gameObject);
        if (deathPrefab != null)
        {
            GameObject effect = Instantiate(deathPrefab, pos, Quaternion.identity);
            if (slime > 0)
            {
                effect.GetComponent<Follower>().animationSpeed = slime;
                effect.GetComponent<Follower>().speed *= slime * 1.25f;
            }
            // The effect's scale is multiplied by scaleFactor, so a negative factor mirrors it.
            effect.transform.localScale *= scaleFactor;
            // The effect is registered with the shaman's FinalBoss in the first empty
            // currentEnemies slot; if no slot is empty, freeSlot stays 0 and slot 0 is overwritten.
            if (final && GameObject.Find("shaman"))
            {
                GameObject[] currentEnemies = GameObject.Find("shaman").GetComponent<FinalBoss>().currentEnemies;
                int freeSlot = 0;
                for (int i = 0; i < currentEnemies.Length; i++)
                {
                    if (currentEnemies[i] == null)
                    {
                        freeSlot = i;
                        break;
                    }
                }
                GameObject.Find("shaman").GetComponent<FinalBoss>().currentEnemies[freeSlot] = effect;
            }
        }
        
    }

    void OnTriggerStay2D(Collider2D other) // на полу крутится onEnter, остальное OnStay
        {
            // Runs on every physics step while overlapping, and only when neither isCollision nor
            // onEnter is set.
            if (!isCollision && !onEnter)
            { 
            if (other.gameObject.tag == "ground" && destroyable && !stat)
                {
                        if (!onlyFalling || (onlyFalling && GetComponent<Rigidbody2D>().velocity.y < 0))
                        {
                        // Triggers give no contact point, so the effect spawns at the projectile's
                        // own position.
                        GroundDestruction(transform.position);
                    }
                }

                if (ready)
                    if (other.gameObject.GetComponent<HitPoints>() != null || (other.gameObject.name == "bullich" && other.gameObject.GetComponentInParent<HitPoints>()))
                    {
                        if (other.gameObject.GetComponentInParent<HitPoints>().teg == gameObject.tag)
                        {
                        // A dodgeable projectile only hits a target with a PlatformerController
                        // moving horizontally faster than its own maxSpeed.
                        if (!dodgeable || (dodgeable && other.gameObject.GetComponent<PlatformerController>() && Mathf.Abs(other.gameObject.GetComponent<Rigidbody2D>().velocity.x) > other.gameObject.GetComponent<PlatformerController>().maxSpeed))
                            if(iso == 0 || (iso != 0 && (GetComponentInParent<Isometric>().dpoint == 0 && Mathf.Abs(transform.position.y - other.gameObject.transform.position.y) <= iso
                            || (Mathf.Abs(other.gameObject.transform.position.y - GetComponentInParent<Isometric>().dpoint) <= iso && GetComponentInParent<Isometric>().dpoint != 0))))
                            {
                                if (!other.gameObject.GetComponentInParent<HitPoints>().invul)
                                {
                                    // Player bullets pass 5 as the second TakeDamage argument and
                                    // all others pass 0.
                                    if (gameObject.tag == "player_bullets")
                                        other.gameObject.GetComponentInParent<HitPoints>().TakeDamage(damage, 5, id, direction);
                                    else
                                        other.gameObject.GetComponentInParent<HitPoints>().TakeDamage(damage, 0, id, direction);
                                }
                            // Because this handler repeats every step, a non-stat projectile that
                            // is not destroyed passes 0 damage on later steps.
                            if (!stat)
                                    damage = 0;
                            if (destroyable)
                            {
                                // A oneSHot projectile only damages itself when the target was not
                                // invul; damage was already zeroed above.
                                if (!oneSHot)
                                    GroundDestruction(transform.position);
                            else if (!other.gameObject.GetComponentInParent<HitPoints>().invul)
                                GetComponentInParent<HitPoints>().TakeDamage(100, 1, 4324, direction);
                            }
                        }
                        }
                    }
            }
        }
        void OnTriggerEnter2D(Collider2D other) // на полу крутится onEnter, остальное OnStay
        {
            // Runs once per entry into a trigger, unlike the Stay handler.
            if (!isCollision && onEnter)
            {
                if (other.gameObject.tag == "ground" && destroyable && !stat)
                {
                        if (!onlyFalling || (onlyFalling && GetComponent<Rigidbody2D>().velocity.y < 0))
                        {
                        GroundDestruction(transform.position);
                    }
                }

                // Here the dodge check runs before the HitPoints check, the reverse of the Stay
                // handler's order.
                if (ready)
                    if (!dodgeable || (dodgeable && other.gameObject.GetComponent<PlatformerController>() && Mathf.Abs(other.gameObject.GetComponent<Rigidbody2D>().velocity.x) > other.gameObject.GetComponent<PlatformerController>().maxSpeed))
                    if (other.gameObject.GetComponent<HitPoints>() != null || (other.gameObject.name == "bullich" && other.gameObject.GetComponentInParent<HitPoints>()))
                    {
                    print(other.gameObject.name);
                        if (other.gameObject.GetComponentInParent<HitPoints>().teg == gameObject.tag)
                        {
                            if (iso == 0 || (iso != 0 && (GetComponentInParent<Isometric>().dpoint == 0 && Mathf.Abs(transform.position.y - other.gameObject.transform.position.y) <= iso
                            || (Mathf.Abs(other.gameObject.transform.position.y - GetComponentInParent<Isometric>().dpoint) <= iso && GetComponentInParent<Isometric>().dpoint != 0))))
                            {
                            // The Bananarang flag is set before the invul check, so it is set even
                            // on an invul target.
                            if (GetComponent<Bananarang>()) // удар багресом, чтобы улетал назад
                                    GetComponent<Bananarang>().hit = true;
                                if (!other.gameObject.GetComponentInParent<HitPoints>().invul)
                                {
                                    if (gameObject.tag == "player_bullets")
                                    {
                                        other.gameObject.GetComponentInParent<HitPoints>().TakeDamage(damage, 5, id, direction);
                                    }                                    
                                    else
                                    {
                                        // Non-player bullets pass direct here, where the Stay
                                        // handler passes 0.
                                        other.gameObject.GetComponentInParent<HitPoints>().TakeDamage(damage, direct, id, direction);
                                    }
                                }
                            if (!stat)
                                    damage = 0;
                            if (destroyable)
                            {
                                if (!oneSHot)
                                {
                                GroundDestruction(transform.position);
                                }
                                else if (!other.gameObject.GetComponentInParent<HitPoints>().invul)
                                    GetComponentInParent<HitPoints>().TakeDamage(100, 1, 4324, direction);
                            }
                        }
                        }
                    }
            }
        }
    void FixedUpdate()
    {
        if (!ignoreMaxSpeed && rb != null)
        {
            // Caps the speed but keeps the direction: with maxSpeed 10, a velocity of (8, 8) has a
            // magnitude of about 11.31 and becomes about (7.07, 7.07).
            if (rb.velocity.magnitude > GameData.maxSpeed) 
            {
                rb.velocity = rb.velocity.normalized*GameData.maxSpeed;
            }
        }
    }
}
