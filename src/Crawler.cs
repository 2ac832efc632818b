/*
 * Makes an enemy lunge at the player. On trigger contact with a player-tagged object it stops,
 * pauses its movement script, and after timeBeforeAttack pushes its parent's body toward the
 * target. Invoke then chains Stop after attackLenght and Refresh 0.6 seconds later, which clears
 * cd and re-enables the script. Update flips the parent to face its horizontal velocity.
 */
using UnityEngine;

public class Crawler : MonoBehaviour {
    Animator anim;
    public float timeBeforeAttack;
    public float attackLenght;
    public float speed;
    public bool cd;
    /// <summary>
    /// Movement script paused during an attack; when it is the parent's HoverPlatform, Refresh may
    /// reverse it.
    /// </summary>
    public MonoBehaviour script;
    Rigidbody2D rb;
    GameObject target;
    Transform parTrans;
	// Use this for initialization
	void Start () {
        anim = GetComponentInParent<Animator>();
        rb = GetComponentInParent<Rigidbody2D>();
        parTrans = transform.parent;
	}
	
	void OnTriggerEnter2D(Collider2D collision) {
	    if (collision.gameObject.tag == "player" && !cd) {
            rb.velocity = Vector2.zero;
            cd = true;
            if (script) {
                // CancelInvoke comes first because disabling a MonoBehaviour does not stop its
                // pending Invoke calls.
                script.CancelInvoke();
                script.enabled = false;
            }
            anim.SetFloat("attack", 0.9f);
            Invoke("Attack", timeBeforeAttack);
            target = collision.gameObject;
        }
    }

    void Attack() {
        anim.SetFloat("attack", 1.3f);
        Invoke("Stop",attackLenght);
        float sign = 1;
        if (target) {
            if (target.transform.position.x < transform.position.x) {
                sign = -1;
            }
        }
        // The impulse is speed toward the target plus 2 upward; with no target, sign stays 1 and
        // the push goes right.
        rb.AddForce(new Vector2(sign*speed,2),ForceMode2D.Impulse);

    }

    void Stop() {
        anim.SetFloat("attack", 0);
        rb.velocity = Vector2.zero;
        Invoke("Refresh",0.6f);
    }
    void Refresh() {
        cd = false;
        if (script) {
            script.enabled = true;
            if (script == GetComponentInParent<HoverPlatform>()) {
                HoverPlatform scr = GetComponentInParent<HoverPlatform>();
                // Reverses when the platform is stopped or moving away from its destination, e.g.
                // destination 5, this x 3, speed.x -1.
                if (scr.stop ||(scr.destination>transform.position.x && scr.speed.x<0) || (scr.destination < transform.position.x && scr.speed.x > 0)) {
                    scr.ChangeDirection();
                }
            }
        }
    }

    void Update() {
        // Only the parent is mirrored; the child's x scale is forced positive so it flips through
        // the parent. Zero velocity keeps the last facing.
        if (rb.velocity.x > 0) {
            parTrans.localScale = new Vector3(Mathf.Abs(parTrans.localScale.x), parTrans.localScale.y, 1);
            transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x), transform.localScale.y, 1);
        }
        else if (rb.velocity.x < 0) {
            parTrans.localScale = new Vector3(Mathf.Abs(parTrans.localScale.x)*(-1), parTrans.localScale.y, 1);
            transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x), transform.localScale.y, 1);
        }
    }
}
