/*
 * Tracks whether the player stands on ground and passes that to the parent PlatformerController
 * and Animator. Each Update casts three short rays down to set onGround. Collisions and trigger
 * stays with "ground"-tagged objects also clear the jump flags and set onGround, and hard landings
 * play a sound and effects. Falling onto a "head"-tagged trigger bounces the player, and
 * HeadEffects can override the bounce force, damage and animation. LateUpdate saves vertical
 * velocity as prevY, so the next frame's callbacks see the speed from before impact.
 */
using UnityEngine;

public class GroundCheck : MonoBehaviour
{
    
    public bool onGround;
    Animator anim;
    PlatformerController scr;
    public AudioClip groundSound;
    public AudioClip headSound;
    float prevY;
    Rigidbody2D rb;
    public LayerMask ground;
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "ground")
        {


            // prevY is last frame's vertical velocity, so a fall faster than 3.6 units per second
            // plays the landing sound and spawns two effects.
            if (prevY <= -3.6f) { CustomAudio.PlayClipAt(groundSound, transform.position, 0.65f); 
                transform.parent.GetComponentInChildren<Effector>().Spawn(0);
                transform.parent.GetComponentInChildren<Effector>().Spawn(0);
            }
            // Ground without an effector always counts. A one-way platform counts only when the
            // contact lies above its box collider's centre: at y 2 with offset 0.5 and scale 2,
            // contact must be above y 3.
            if ((!collision.gameObject.GetComponent<PlatformEffector2D>() || collision.contacts[0].point.y >
            collision.transform.position.y + collision.gameObject.GetComponent<BoxCollider2D>().offset.y
             * collision.transform.localScale.y))

            {
                GetComponentInParent<PlatformerController>().isJump = false; 
                GetComponentInParent<PlatformerController>().doubleJump = false;
                GetComponentInParent<Animator>().SetBool("Jump", false);
                onGround = true;
            }
        }
    }
    private void OnCollisionExit2D(Collision2D collision)
    {
    }
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag =="head")
        {
            // Only a fall faster than 1 unit per second counts as a stomp.
            if (GetComponentInParent<Rigidbody2D>().velocity.y < -1)
            {
                if (!other.gameObject.GetComponent<HeadEffects>())
                {

                    

                    CustomAudio.PlayClipAt(headSound, transform.position, 1);
                    GetComponentInParent<PlatformerController>().Chacha(other.gameObject);

                    GetComponentInParent<Rigidbody2D>().velocity = new Vector2(GetComponentInParent<Rigidbody2D>().velocity.x, 12);
                }
                else
                {
                    // HeadEffects replaces the fixed bounce of 12 with its own force.
                    GetComponentInParent<Rigidbody2D>().velocity = new Vector2(GetComponentInParent<Rigidbody2D>().velocity.x, 
                        other.gameObject.GetComponent<HeadEffects>().force);
                    if(other.gameObject.GetComponent<HeadEffects>().damage!=0)
                    {
                        GetComponentInParent<HitPoints>().TakeDamage(1, 1, 3231, 0,"");
                    }
                    if (!other.gameObject.GetComponent<HeadEffects>().noAnim)
                    {
                        other.gameObject.GetComponentInParent<Animator>().SetTrigger("jump");
                        
                    }
                }
            }
        }
    }
    
    private void OnTriggerStay2D(Collider2D other)
    {
        if (other.gameObject.tag == "ground")
        {
            if (GetComponentInParent<Rigidbody2D>().velocity.y <= 1 && !other.name.Contains("head"))
            {
                Debug.Log("111");
                GetComponentInParent<PlatformerController>().isJump = false;
                
                    GetComponentInParent<Animator>().SetBool("Jump", false);
                
                GetComponentInParent<PlatformerController>().doubleJump = false;
                onGround = true;
            }
        }
    }
    private void Start()
    {
        anim = GetComponentInParent<Animator>();
        scr = GetComponentInParent<PlatformerController>();
        rb = GetComponentInParent<Rigidbody2D>();
    }
    void GroundCheckich()
    {
        // Tries the centre first, then 0.13 units right, then left, keeping the first ray that
        // hits within 0.1 units.
        RaycastHit2D hit = Physics2D.Raycast
        (gameObject.transform.position, -Vector2.up, 0.1f, ground);

        if (hit.collider == null)
        {
            hit = Physics2D.Raycast
        (gameObject.transform.position + new Vector3(0.13f, 0, 0),
         -Vector2.up, 0.1f, ground);
        }
        if (hit.collider == null)
        {
            hit = Physics2D.Raycast
        (gameObject.transform.position - new Vector3(0.13f, 0, 0),
         -Vector2.up, 0.1f, ground);
        }

        // A normal with x of exactly ±1 marks a vertical wall, not floor. With no hit the normal
        // is zero, so this check passes.
        if (System.Math.Abs(hit.normal.x) != 1)
        {
            // Rising at 2 or more units per second is not grounded, unless the animator still
            // reports ground from the last frame.
            if (rb.velocity.y < 2 || anim.GetBool("ground"))
            {
                if (hit.collider != null)
                {
                    

                    // A head counts as floor only when the previous vertical velocity was exactly
                    // zero.
                    if (!hit.collider.gameObject.name.Contains("head") || 
                        (hit.collider.gameObject.name.Contains("head") && prevY == 0.0f))
                    {
                
                        scr.isJump = false;
                    onGround = true;


                    return;
                    } 
                }
            }
        }

       
        {
            
            // Reached on a miss, a wall or a rejected head.
            onGround = false;
        }
    }
    private void Update()
    {

        GroundCheckich();
        if(anim!=null)
        anim.SetBool("ground", onGround);
        scr.onGround = onGround;
    }
    private void LateUpdate()
    {
        prevY = rb.velocity.y;
    }
}
