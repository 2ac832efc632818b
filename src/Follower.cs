/*
 * Moves a ground enemy toward the player and starts its attack. Each frame it turns to face the
 * player, and when the player is within 8 units across and 2.5 up or down, it walks toward them
 * until within attackRange. Then it stops, sets the "attack" bool and clears it after
 * animationLenght seconds. Shot, Jump and Damage are public and not called here: they fire a
 * bullet, push the enemy up, and hurt HitPoints objects in a box at the spawner.
 */
using UnityEngine;

public class Follower : MonoBehaviour
{
    public float speed;
    public float baseScale;
    public Vector2 damageArea;
    public float damage;
    private Animator anim;
    public GameObject bullet;
    public float bulletSpeed;
    public float attackRange = 0;
    public float animationLenght;

    GameObject player;
    public GameObject spawner;
    Rigidbody2D rb;

    public float animationSpeed;

    void Start()
    {
        anim = GetComponent<Animator>();
        if (animationSpeed > 0)
            anim.speed = animationSpeed;
        rb = GetComponent<Rigidbody2D>();
        // If this lookup finds no object, Update only feeds the animator.
        player = GameObject.FindGameObjectWithTag("player");
    }

    void Update()
    {
        if (anim != null)
        {
            anim.SetFloat("vspeed", Mathf.Abs(rb.velocity.y));
            anim.SetFloat("speed", Mathf.Abs(rb.velocity.x));
        }
        if (player != null)
        {
            if (player.transform.position.x > transform.position.x)
            {
                if (transform.localScale.x < 0)
                    Flip();
            }
            if (player.transform.position.x < transform.position.x)
            {
                if (transform.localScale.x > 0)
                    Flip();
            }

            if (Mathf.Abs(transform.position.x - player.transform.position.x) < 8)
            {
                if (Mathf.Abs(transform.position.y - player.transform.position.y) < 2.5)
                {
                    // Walking is skipped while the attack bool is set, and an attackRange of 0
                    // means walking until exactly level with the player.
                    if (Mathf.Abs(transform.position.x - player.transform.position.x) > attackRange &&
                        (anim == null || !anim.GetBool("attack")))
                    {
                        
                        if (transform.localScale.x > 0)
                            rb.velocity = new Vector3(speed, rb.velocity.y);
                        else rb.velocity = new Vector3(-speed, rb.velocity.y);
                    }
                    else
                    {
                        if (!anim.GetBool("attack"))
                        {
                            // The attack only starts while vertical speed is under 0.1, so not
                            // while rising, and the enemy is stopped in place first.
                            if (rb.velocity.y < 0.1f)
                            {
                                rb.velocity = Vector2.zero;
                                anim.SetBool("attack", true);
                                Invoke("StopAttack", animationLenght);
                            }
                        }
                    }
                }
            }
        }
    }

    void Flip()
    {
        transform.localScale = new Vector3(transform.localScale.x * -1, transform.localScale.y, 1);
    }

    void StopAttack()
    {
        anim.SetBool("attack", false);
    }

    public void Shot()
    {
        GameObject projectile = Instantiate(bullet, spawner.transform.position, Quaternion.identity);
        // The bullet goes the way the enemy faces: right at positive localScale.x, as Update
        // flips it toward the player.
        if (transform.localScale.x > 0)
            projectile.GetComponent<Rigidbody2D>().velocity = new Vector2(bulletSpeed, 0);
        else projectile.GetComponent<Rigidbody2D>().velocity = new Vector2(-1 * bulletSpeed, 0);
    }
    public void Jump()
    {
        rb.AddForce(new Vector2(0, 15), ForceMode2D.Impulse);
    }
    public void Damage()
    {
        float attackType = 0;
        // The hit box grows with the enemy: with baseScale 1 and localScale.y 2, damageArea is
        // doubled around the spawner.
        float scale = transform.localScale.y / baseScale;
        Collider2D[] cols = Physics2D.OverlapBoxAll(spawner.transform.position, damageArea * scale, 0,256);
        for (int i = 0; i < cols.Length; i++)
        {
            // Objects whose HitPoints is invul are skipped; the enemy's x scale goes along as the
            // last number argument.
            if (cols[i].gameObject.GetComponent<HitPoints>() != null && cols[i].gameObject.GetComponent<HitPoints>().invul == false) {
                cols[i].gameObject.GetComponent<HitPoints>().TakeDamage(damage, attackType, 11, transform.localScale.x, string.Empty);
            }
        }
    }
}
