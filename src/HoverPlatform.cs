/*
 * Moves a Rigidbody2D platform back and forth by range: on a fixed timer, or with groundMove by
 * steering toward a destination in Update and waiting at each end. speed is range divided by time,
 * and each leg negates it. A player with HitPoints touching the platform becomes the rider, and
 * Update copies the platform's x velocity into the rider's PlatformerController.addSpeed until
 * contact ends. Objects that also have HitPoints flip their scale at each turn, and
 * HitPoints.Revive can restart a stopped groundMove platform through ChangeDirection.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody2D))]
public class HoverPlatform : MonoBehaviour
{
    public Vector2 range;
    public float time;
    public float waitTime;
    public bool needWaitAnimation;
    public float animationSpeed;
    private Rigidbody2D rb;
    private GameObject rider;
    private Animator anim;
    public bool needVerticalRotation;
    public bool groundMove;
    
    [Header("Do Not Touch")]
    public Vector2 speed;
    public float destination;
    public bool stop;
    private Vector2 startingPos;
    public float xaxa;
    public bool changeAnimation;
    /// <summary>
    /// In timer mode, Move first runs after waitTime and then every time + waitTime, which gives
    /// time seconds of travel and waitTime of rest per leg. For example, range (4, 0) with time 2
    /// gives speed (2, 0).
    /// </summary>
    void Start()
    {
        if (groundMove)
        {
            startingPos = transform.position;
            destination = startingPos.x+range.x;
        }
            else
        InvokeRepeating("Move", waitTime,time+waitTime);
        
       
        rb = GetComponent<Rigidbody2D>();
        speed = range / time;
        if (needWaitAnimation || changeAnimation || animationSpeed!=0)
        {
            anim = GetComponent<Animator>();
        }
        if (animationSpeed!=0)
        {
            anim.speed = animationSpeed;
        }
    }
    void Move()
    {
        // Stop runs time seconds later, ends the leg and reverses speed for the next Move.
        rb.velocity = speed;
        Invoke("Stop", time);
     }
    void Stop()
    {
        // Only objects with HitPoints turn around. needVerticalRotation mirrors both axes;
        // otherwise only x is mirrored, and only when moving horizontally.
        if (GetComponent<HitPoints>())
        {
            if (!needVerticalRotation)
            {
                if (speed.x != 0)
                {
                    transform.localScale =
                        new Vector3(-1 * transform.localScale.x,
                        transform.localScale.y,
                        transform.localScale.z);
                }
            }
            else
            {
                transform.localScale =
                        new Vector3(-1 * transform.localScale.x,
                        transform.localScale.y * -1,
                        transform.localScale.z);
            }
        }
        speed *= -1;
        // The rider's velocity is zeroed along with the platform's.
        if (rider)
        {
            rider.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        }
            rb.velocity = Vector2.zero;
    }

    void OnCollisionExit2D(Collision2D collision)
    {
        // When contact ends, the rider is cleared and its addSpeed reset, so the player no longer
        // moves with the platform.
        if (collision.gameObject.tag == "player"&& collision.gameObject.GetComponent<HitPoints>())
        {
            rider = null;

            if (collision.gameObject.GetComponentInParent<PlatformerController>())
            {
                collision.gameObject.GetComponent<PlatformerController>().addSpeed = Vector2.zero;

            }
        }

    }
    void OnCollisionStay2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "player" && collision.gameObject.GetComponent<HitPoints>())
        {
            rider = collision.gameObject;
        }
        // Objects tagged rail move with the platform's x velocity for every frame they touch it.
        if (collision.gameObject.tag == "rail")
        {
            collision.gameObject.transform.Translate(new Vector3(rb.velocity.x * Time.deltaTime, 0, 0));
        }
    }
    void Update()
    {
        if (rider!=null)
        {
            // Only the x part of addSpeed is replaced; the rider's own y part is kept.
            rider.gameObject.GetComponent<PlatformerController>().addSpeed = new Vector2(rb.velocity.x, rider.gameObject.GetComponent<PlatformerController>().addSpeed.y);
        }
        if (needWaitAnimation)
        {
            anim.SetFloat("speed", Mathf.Abs(rb.velocity.x) + Mathf.Abs(rb.velocity.y));

        }
        if (changeAnimation)
        {
            anim.SetFloat("vspeed", rb.velocity.y);
        }

        // A groundMove leg ends within 0.2 of destination, and stop ensures ChangeDirection is
        // scheduled only once per wait.
        if (groundMove)
        {
            if ((!stop) && (Mathf.Abs(transform.position.x - destination) > 0.2f))
            {
                // With gravity the vertical velocity is kept, so the platform can still fall.
                if (rb.gravityScale == 0)
                {
                    rb.velocity = speed;
                }
                else
                {
                    rb.velocity = new Vector2(speed.x, rb.velocity.y);
                }
            }
            else
            {
                if (!stop)
                {
                    stop = true;
                    rb.velocity = Vector2.zero;
                    Invoke("ChangeDirection", waitTime);
                }
            }
            
        }
        
        
    }


    /// <summary>
    /// Toggles destination between startingPos.x and startingPos.x + range.x and reverses speed;
    /// both Update after waitTime and HitPoints.Revive call it.
    /// </summary>
    public void ChangeDirection()
    {
        if (destination != startingPos.x)
        {
            destination = startingPos.x;
        }
        else
        {
            destination = startingPos.x + range.x;
        }
        speed *= -1;
       
        stop = false;
        if (!needVerticalRotation)
        {
            if (speed.x != 0)
            {
                transform.localScale =
                    new Vector3(-1 * transform.localScale.x,
                    transform.localScale.y,
                    transform.localScale.z);
            }
        }
        else
        {
            transform.localScale =
                    new Vector3(-1 * transform.localScale.x,
                    transform.localScale.y * -1,
                    transform.localScale.z);
        }
    }
}
