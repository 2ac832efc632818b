/*
 * Drives an enemy attack animation and supplies the methods that deal the hit. With detection off,
 * OnEnable repeats Attack every time seconds while the camera is within range on x. With detection
 * on, trigger contact raises k for one frame, and Update then schedules Strike after
 * timeBeforeAttack, with a cooldown of time seconds. Attack and Strike only set the animator bool,
 * which Refresh clears after animLenght. Projectiles and melee damage come from the public Spawn,
 * ProjSpawn and Damage, which scale by y scale over baseScale.
 */
using UnityEngine;

public class PeriodicAttack : MonoBehaviour
{
    public GameObject bullet;
    public Vector2 damageArea;
    public float damage;
    public float time;
    public float timeBeforeAttack;
    public float animLenght;
    public GameObject spawner;
    public float baseScale = 3;

    public float range = 10;
    public bool right = true;
    public string animationName = "attack";
    public bool detection;
    public int k;
    bool cooldown;
    GameObject target;
    public GameObject detector;
    public bool aim;
    public bool customRight;
    public float vSpeed;
    public float speed;
    public bool minecart;
    public bool dodgeable;

    void Start()
    {
        // Facing left is stored as a negative x scale, whatever sign the scale had before.
        if (!right)
        {
            Vector3 s = transform.localScale;
            s.x = -1 * Mathf.Abs(s.x);
            transform.localScale = s;
        }
    }

    void OnEnable()
    {
        if (!detection)
        {
            // The first Attack comes after time seconds, then one every time seconds.
            InvokeRepeating("Attack", time, time);
        }
    }

    void Attack()
    {
        if (Mathf.Abs(this.transform.position.x - Camera.main.transform.position.x) < range)
        {
            GetComponent<Animator>().SetBool(animationName, true);
            Invoke("Refresh", animLenght);
        }

    }


    void Destr()
    {
        Destroy(gameObject);
    }

    public void Spawn()
    {
        // A range of exactly 22.12 switches Spawn to the ProjSpawn path, and ProjSpawn also uses
        // it to add extra lift.
        if (range == 22.12f)
        {
            ProjSpawn();
            return;
        }

        float direct = 1;
        // customRight reverses the shot only here. ProjSpawn and Damage look only at right.
        if (!right || customRight) direct = -1;

        if (bullet != null)
        {
            // Projectiles scale with this enemy. A y scale of 6 with baseScale 3 doubles them.
            float scaleY = transform.localScale.y / baseScale;
            GameObject projectile = Instantiate(bullet, spawner.transform.position, Quaternion.identity);
            projectile.GetComponent<Bullets>().direct = direct;
            projectile.transform.localScale *= scaleY;

            // A non-zero damageArea is used as the velocity. Otherwise the speed field is used if
            // non-zero, and if not, the bullet's own speed and vspeed.
            if (damageArea == Vector2.zero)
            {
                if (speed == 0)
                {
                    projectile.GetComponent<Rigidbody2D>().velocity = new Vector2(projectile.GetComponent<Bullets>().speed * direct, projectile.GetComponent<Bullets>().vspeed);
                }
                else
                {
                    projectile.GetComponent<Rigidbody2D>().velocity = new Vector2(speed * direct, vSpeed);
                }
            }
            else
            {
                projectile.GetComponent<Rigidbody2D>().velocity = new Vector2(damageArea.x * direct, damageArea.y);
            }


            Destroy(projectile, projectile.GetComponent<Bullets>().destroyTime);
        }
    }


    public void ProjSpawn()
    {
        target = null;
        foreach (GameObject obj in GameObject.FindGameObjectsWithTag("player"))
        {
            // Takes a player within the detector's x distance or within range. When several match,
            // the last one found wins.
            if (Mathf.Abs(obj.transform.position.x - transform.position.x) <= Mathf.Abs(transform.position.x - detector.transform.position.x) || Mathf.Abs(obj.transform.position.x - transform.position.x) <= range)
                target = obj;
        }

        // In detection mode a projectile is fired even with no target found.
        if (target != null || detection)
        {
            float direct = 1;
            if (!right)
            {
                direct = -1;
            }

            float scaleY = transform.localScale.y / baseScale;
            GameObject projectile = Instantiate(bullet, spawner.transform.position, Quaternion.identity);
            projectile.transform.localScale *= scaleY;
            projectile.GetComponent<Bullets>().direct = direct;

            if (aim)
            {
                if (target != null)
                {   //доп скорость
                    float extraLift = 0;
                    if (range == 22.12f) extraLift = 2;

                    // x speed is 1.5 times the horizontal gap plus jitter, and y is 5 to 7 from
                    // the integer Random.Range, plus extraLift.
                    projectile.GetComponent<Rigidbody2D>().velocity = new Vector2((Mathf.Abs(target.transform.position.x - transform.position.x) * 1.5f + Random.Range(-1f, 1f)) * direct, Random.Range(5, 8) + extraLift);
                    Destroy(projectile, projectile.GetComponent<Bullets>().destroyTime);
                }
            }
            else
            {
                projectile.GetComponent<Rigidbody2D>().velocity = new Vector2(projectile.GetComponent<Bullets>().speed * direct, vSpeed);
            }
        }
    }

    public void Damage()
    {
        // The direction passed to TakeDamage is 0 when facing right and -1 when facing left.
        float direct = 0;
        if (!right)
        {
            direct = -1;
        }
        float scaleY = transform.localScale.y / baseScale;

        // 8 << 5 equals 256, which is 1 << 8, so only layer 8 is hit. The box is damageArea scaled
        // by scaleY, and invulnerable targets are skipped.
        Collider2D[] hitEnemies = Physics2D.OverlapBoxAll(spawner.transform.position, damageArea * scaleY, 0, 8 << 5);

        for (int i = 0; i < hitEnemies.Length; i++)
        {
            if (hitEnemies[i].gameObject.GetComponent<HitPoints>() != null && !hitEnemies[i].gameObject.GetComponent<HitPoints>().invul)
            {
                hitEnemies[i].gameObject.GetComponent<HitPoints>().TakeDamage(damage, direct, 11, transform.localScale.x, string.Empty);
            }
        }

        if (minecart)
        {
            // Minecart hits check layer 20 only and read HitPoints from the parent of the
            // collider.
            Collider2D[] minecartHits = Physics2D.OverlapBoxAll(spawner.transform.position, damageArea * scaleY, 0, 1 << 20);
            for (int i = 0; i < minecartHits.Length; i++)
            {
                Debug.Log("1111111");
                if (!minecartHits[i].gameObject.GetComponentInParent<HitPoints>().invul)
                {
                    minecartHits[i].gameObject.GetComponentInParent<HitPoints>().TakeDamage(damage, direct, 11, transform.localScale.x,string.Empty);
                }
            }
        }
    }

    void Refresh()
    {
        GetComponent<Animator>().SetBool(animationName, false);
    }

    void CD()
    {
        cooldown = false;
    }

    void Update()
    {
        if (detection)
        {
               // cooldown is set at once and cleared by CD time seconds after Strike, so strikes
               // are at least timeBeforeAttack plus time apart.
               if (k > 0&&!cooldown)
            {
                cooldown = true;
                Invoke("Strike", timeBeforeAttack);
            }
        }
    }

    void Strike()
    {
            GetComponent<Animator>().SetBool(animationName, true);
            Invoke("Refresh", animLenght);
            Invoke("CD", time);
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "player")
        {
          
        }
    }

    void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "player")
        {
           
        }
    }

    void OnTriggerStay2D(Collider2D collision)
    {
           
        if (collision.gameObject.tag == "player")
        {
             // && binds before ||, so a non-dodgeable attack always triggers. A dodgeable one
             // triggers only if the player is faster than maxSpeed on x or its animator's ground
             // flag is off.
             if (!dodgeable || dodgeable && (Mathf.Abs(collision.gameObject.GetComponent<Rigidbody2D>().velocity.x) > collision.gameObject.GetComponent<PlatformerController>().maxSpeed || !collision.gameObject.GetComponent<Animator>().GetBool("ground")  )  )
        {
            k = 1;
        }
        }
       
    }

    void LateUpdate()
    {
   
            // Clearing k after every Update limits detection to frames in which OnTriggerStay2D
            // reported the player.
            k = 0;
    }

}
