/*
 * Runs a short-lived enemy whose behaviour is chosen by type, and keeps it facing the player by
 * flipping its x scale in Update. For type 1 and type 2, Start cancels and disables the
 * DetectAttack component, then schedules the attack with Invoke. Type 1 schedules five Shoot
 * calls, and type 2 schedules one Beam call that drifts vertically toward the player. Both types
 * end in Stop, which leaves a poof and destroys the object. Shoot and Beam only set animator flags
 * and velocity. Shot spawns the bullet and aims it, and AnimationStop clears a named flag.
 */
using UnityEngine;

public class MiniGhost : MonoBehaviour
{
    private GameObject player;
    private DetectAttack detect;
    public GameObject beam;
    public GameObject bullet;
    public GameObject spawner;
    Animator anim;
    Rigidbody2D rb;
    public GameObject poof;
    public int type;

    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        anim = GetComponent<Animator>();
        detect = GetComponent<DetectAttack>();
        player = GameObject.Find("player");

        if (type == 1)
        {
            detect.CancelInvoke();
            detect.enabled = false;
            for (int i = 0; i < 5; i++)
            {
                // With i from 0 to 4, the shots are scheduled at 1, 1.5, 2, 2.5 and 3 seconds.
                Invoke("Shoot", 1 + i*0.5f);
                Invoke("Stop", 3.5f);
            }
        }
        else if (type == 2)
        {
             detect.CancelInvoke();
             detect.enabled = false;
             Invoke("Beam", 0.5f);
            Invoke("Stop", 4f);
        }
   
    }

    void Stop()
    {  Instantiate(poof, transform.position, Quaternion.identity);
       Destroy(gameObject);  
    }

    void Shoot()
    {
        // Stops any drift before the shot animation starts.
        rb.velocity = Vector2.zero;
        anim.SetBool("shot", true);
    }

    // Update is called once per frame
    void Update()
    {
        if (player != null)
        {
            if (player.transform.position.x > transform.position.x)
            {

                if (transform.localScale.x < 0)
                {
                    Flip();
                }
            }

            if (player.transform.position.x < transform.position.x)
            {

                if (transform.localScale.x > 0)
                {
                    Flip();
                }
            }
        }
    }

    void Beam ()
    {
        anim.SetBool("beam", true);
        // Moves at 1.5 units per second toward the player's height, upward when the player is
        // above and downward otherwise.
        if (player.transform.position.y > transform.position.y)
        {
            rb.velocity = new Vector2(0, 1.5f);
        }
        else
        {
            rb.velocity = new Vector2(0, -1.5f);
        }
    }

    void Shot()
    {
        GameObject projectile = Instantiate(bullet, spawner.transform.position, Quaternion.identity);
        // len is the distance to the player divided by 12, so dividing the offset by it gives a
        // velocity of length 12. For an offset of (3, 4), the distance is 5 and len is 5/12, so vx
        // = 7.2 and vy = 9.6; vy is then scaled by 0.9.
        float len = Mathf.Sqrt(Mathf.Pow(player.transform.position.x- transform.position.x, 2) + Mathf.Pow(player.transform.position.y - transform.position.y, 2))/12;
        float vy = (player.transform.position.y - transform.position.y) /len;
        float vx = (player.transform.position.x - transform.position.x) /len;
            projectile.GetComponent<Rigidbody2D>().velocity = new Vector2(vx, vy*0.9f);
    }

    public void AnimationStop(string boolName)
    {
        anim.SetBool(boolName, false);
    }

    void Flip()
    {
        // Only the x sign flips; z is forced to 1.
        transform.localScale = new Vector3(transform.localScale.x* -1, transform.localScale.y, 1);
    }
}
