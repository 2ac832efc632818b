/*
 * Moves a leaf platform the player can ride. Standing on it while pressing right starts it moving
 * at gorizontalForce until it reaches maxX or hits ground. Meanwhile the player's
 * PlatformerController.addSpeed.x is set to match, so they travel with it. Otherwise the leaf
 * holds still, and its child leaf sprite wobbles through two repeating timers that change spin.
 */
using UnityEngine;

public class Leaf : MonoBehaviour
{
    public float verticalForce;
    public float gorizontalForce;
    bool riding;
    GameObject player;
    public float maxX;
    public GameObject leaf;
    Rigidbody2D rb;
    Rigidbody2D leafRb;
    float spin = 0.1f;
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        InvokeRepeating("change", 0, 0.3f);
        InvokeRepeating("angle", 0, 0.6f);
    }
    void OnCollisionStay2D(Collision2D collision)
    {
        if(collision.gameObject.tag == "player")
        {
            player = collision.gameObject;
            // keys[3] or a positive horizontal axis counts as pressing forward. This only sets
            // riding; Update moves the leaf.
            if(Input.GetKey(CustomInput.keys[3]) || Input.GetAxis("Horizontal") > 0)
            {
                riding = true;
            }
        }
    }
    void OnCollisionExit2D(Collision2D collision)
    {
        if(collision.gameObject.tag == "player")
        {
            // Clears the carried speed so the player does not keep drifting after stepping off.
            collision.gameObject.GetComponent<PlatformerController>().addSpeed.x = 0;
            player = null;
        }
    }
    void OnCollisionEnter2D(Collision2D collision)
    {
        if(collision.gameObject.tag == "ground")
        {
            riding = false;
        }
        // Any collision zeroes the velocity, including contact with the player.
        GetComponent<Rigidbody2D>().velocity = new Vector3(0, 0, 0);
    }
    void Update()
    {
        // Wobble: spin flips sign every 0.3 s and is redrawn in [-0.2, 0.2] every 0.6 s.
        leaf.transform.Rotate(new Vector3(0, 0, spin));
        // Past maxX the else branch ends riding on every frame, so the leaf cannot be restarted.
        if(riding == true && transform.position.x <= maxX)
        {
            rb.velocity = new Vector3(gorizontalForce, GetComponent<Rigidbody2D>().velocity.y, 0);
            if(player!=null)
            {
                player.gameObject.GetComponent<PlatformerController>().addSpeed.x = gorizontalForce;
            }
        }
        else
        {
            riding = false;
            // Zeroes vertical speed too, so the leaf stays in place instead of falling.
            GetComponent<Rigidbody2D>().velocity = new Vector3(0, 0, 0);
            if(player!=null)
            {
                player.gameObject.GetComponent<PlatformerController>().addSpeed.x = 0;
            }
        }
    }
    void change()
    {
        spin = spin * -1;
    }
    void angle()
    {
        spin = Random.Range(-0.2f, 0.2f);
    }
}
