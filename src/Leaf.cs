using UnityEngine;

/// <summary>
/// Leaf that carries a standing player to the right up to maxX, by matching their addSpeed to its
/// own speed.
/// </summary>
public class Leaf : MonoBehaviour
{
    public float verticalForce;
    public float gorizontalForce;
    bool spd;
    GameObject poc;
    public float maxX;
    public GameObject leaf;
    Rigidbody2D rb;
    Rigidbody2D leafRb;
    float k = 0.1f;
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        InvokeRepeating("change", 0, 0.3f);
        InvokeRepeating("angle", 0, 0.6f);
    }
    void OnCollisionStay2D(Collision2D kag)
    {
        if(kag.gameObject.tag == "player")
        {
            poc = kag.gameObject;
            // One press starts the ride; it continues after the key is released.
            if(Input.GetKey(CustomInput.keys[3]) || Input.GetAxis("Horizontal") > 0)
            {
                spd = true;
            }
        }
    }
    void OnCollisionExit2D(Collision2D kag)
    {
        if(kag.gameObject.tag == "player")
        {
            // Clears the added speed so the player doesn't keep drifting after stepping off.
            kag.gameObject.GetComponent<PlatformerController>().addSpeed.x = 0;
            poc = null;
        }
    }
    void OnCollisionEnter2D(Collision2D vata)
    {
        if(vata.gameObject.tag == "ground")
        {
            spd = false;
        }
        // Any collision stops the leaf; ground also ends the ride.
        GetComponent<Rigidbody2D>().velocity = new Vector3(0, 0, 0);
    }
    void Update()
    {
        // Wobble: k flips sign every 0.3 s and is redrawn in [-0.2, 0.2] every 0.6 s.
        leaf.transform.Rotate(new Vector3(0, 0, k));
        if(spd == true && transform.position.x <= maxX)
        {
            rb.velocity = new Vector3(gorizontalForce, GetComponent<Rigidbody2D>().velocity.y, 0);
            if(poc!=null)
            {
                poc.gameObject.GetComponent<PlatformerController>().addSpeed.x = gorizontalForce;
            }
        }
        else
        {
            // Past maxX the ride ends and needs a new press.
            spd = false;
            GetComponent<Rigidbody2D>().velocity = new Vector3(0, 0, 0);
            if(poc!=null)
            {
                poc.gameObject.GetComponent<PlatformerController>().addSpeed.x = 0;
            }
        }
    }
    void change()
    {
        k = k * -1;
    }
    void angle()
    {
        k = Random.Range(-0.2f, 0.2f);
    }
}
