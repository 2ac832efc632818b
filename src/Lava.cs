/*
 * Rising lava that damages the player on contact. Without setup it rises at once and speeds up
 * after 20 s. With setup it waits for the object named player to pass x = 76.7, then rises for 20
 * s and stops.
 */
using UnityEngine;

public class Lava : MonoBehaviour
{
    Rigidbody2D rb;
    public bool setup;
    GameObject player;
    void Start()
    {
        if(!setup)
        Invoke("SpeedUp", 20 );
        rb =  GetComponent<Rigidbody2D>();
        if(!setup)
        rb.velocity = new Vector2(0, 1.35f);
        if(setup)
        player = GameObject.Find("player");
    }
    void OnTriggerStay2D(Collider2D collision)
    {
        if(collision.gameObject.tag=="player")
        {
            // Called on each physics step while the player overlaps, so damage keeps applying as
            // long as they stay in.
            collision.GetComponentInParent<HitPoints>().TakeDamage(10,1,10,0);
        }
    }
    void Update()
    {
        if(player!=null && setup)
        {
            if(player.transform.position.x>76.7f)
            {
                // Cleared so this trigger fires only once.
                setup = false;
                rb.velocity = new Vector2(0, 1.75f);
                Invoke("Stop",20);
            }
        }
    }
    void Stop()
    {
        rb.velocity = Vector2.zero;
    }
    void SpeedUp()
    {
        rb.velocity = new Vector2(0, 1.9f);
    }
}
