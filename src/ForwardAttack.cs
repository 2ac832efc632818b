/*
 * Makes an enemy dive once the player enters its trigger. It flips vertically if needRotation is
 * set, plays snd, sets the "fly" bool and moves at speed.y. After time seconds, Attack switches it
 * to a horizontal move at speed.x.
 */
using UnityEngine;

public class ForwardAttack : MonoBehaviour
{
    public Vector2 speed;
    public bool needRotation = true;
    public float time;
    GameObject target;
    public GameObject detector;
    int playerContacts;
    bool attackStarted;

    public AudioClip snd;
    void Start()
    {

    }

    void Update()
    {
        // playerContacts counts player trigger contacts; the dive starts once, the first time playerContacts reaches 1, and
        // attackStarted then freezes the count.
        if (playerContacts == 1)
        {
            if (needRotation)
            {
                Vector3 scale = transform.localScale;
                scale.y *= -1;
                transform.localScale = scale;
            }
            attackStarted = true;
            playerContacts = 2;
            if (snd)
                CustomAudio.PlayClipAt(snd, transform.position, 1);
            GetComponent<Animator>().SetBool("fly", true);
            GetComponent<Rigidbody2D>().velocity = new Vector2(0, speed.y); 
            // Attack runs once, replacing the vertical move with speed.x and zero vertical speed.
            Invoke("Attack", time);
        }
    }

    void Attack()
    {
        GetComponent<Rigidbody2D>().velocity = new Vector2(speed.x, 0);
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "player" && attackStarted == false)
        {
            playerContacts++;
        }
    }

    void OnTriggerExit2D(Collider2D collision)
    {
        // Leaving before the dive undoes the entry, so a later entry can still start it.
        if (collision.gameObject.tag == "player" && attackStarted == false)
        {
            playerContacts--;
        }
    }
}
