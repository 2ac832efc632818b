/*
 * Drives a thrown boomerang that slows down, turns back toward its thrower, and is either caught
 * by the player for ammo or destroyed on ground contact, off-screen or after six seconds.
 */
using UnityEngine;

public class Bananarang : MonoBehaviour {
    Rigidbody2D rb;
    bool negative;
    public bool hit;
    int coef = 1;

    public int life = 2;

    // Use this for initialization
    void Start() {
        rb = GetComponent<Rigidbody2D>();
        if (rb.velocity.x < 0) {
            negative = true;
        }
        Destroy(gameObject, 6f);
        // Any leftward throw gets pushed right, so it still returns.
        if (rb.velocity.x < 0) {
            coef = -1;
        }
        rb.AddTorque(11f);
    }

    void Update() {
        // Per-frame pull of 0.25 against the throw direction, so even after a ground hit zeroes
        // its velocity it speeds back toward the thrower.
        rb.velocity -= new Vector2(0.25f * coef, 0f);
        // Once the velocity sign flips onto the return leg, life drops to 1, so the next ground
        // contact destroys it.
        if ((!negative && rb.velocity.x < 0) || (negative && rb.velocity.x > 0 && life > 1)) {
            life = 1;
        }
        if (Mathf.Abs(transform.position.x - Camera.main.transform.position.x) > 11.5f) {
            GetComponent<Bullets>().GroundDestruction(transform.position);
        }
    }

    void OnTriggerEnter2D(Collider2D collision) {
        if (collision.gameObject.tag == "ground" && !collision.GetComponentInParent<PlatformEffector2D>()) {
            hit = true;
            rb.velocity = Vector2.zero;
            life--;
            if (life <= 0) {
                GetComponent<Bullets>().GroundDestruction(transform.position);
            }
        }
        if (collision.gameObject.tag == "player") {
            // A catch only counts on the return leg: it adds one to amount, or two if the
            // boomerang never touched ground.
            if ((!negative && rb.velocity.x < 0) || (negative && rb.velocity.x > 0)) {
                if (collision.gameObject.GetComponentInParent<Consumables>()) {
                    collision.gameObject.GetComponentInParent<Consumables>().amount++;
                    if (!hit) {
                        collision.gameObject.GetComponentInParent<Consumables>().amount++;
                    }
                    Destroy(gameObject);
                }
            }
        }
    }
}
