using UnityEngine;

public class ForwardAttack : MonoBehaviour
{
    public Vector2 speed;
    public bool needRotation = true;
    public float time;
    GameObject target;
    public GameObject detector;
    int k;
    bool cd;

    public AudioClip snd;
    void Start()
    {

    }

    void Update()
    {
        // k counts player trigger contacts; the dive starts once, the first time k reaches 1, and
        // cd then freezes the count.
        if (k == 1)
        {
            if (needRotation)
            {
                Vector3 lcl = transform.localScale;
                lcl.y *= -1;
                transform.localScale = lcl;
            }
            cd = true;
            k = 2;
            if (snd)
                CustomAudio.PlayClipAt(snd, transform.position, 1);
            GetComponent<Animator>().SetBool("fly", true);
            GetComponent<Rigidbody2D>().velocity = new Vector2(0, speed.y); 
            // Drops vertically first, then after time seconds switches to a horizontal flight.
            Invoke("Attack", time);
        }
    }

    void Attack()
    {
        GetComponent<Rigidbody2D>().velocity = new Vector2(speed.x, 0);
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "player" && cd == false)
        {
            k++;
        }
    }

    void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "player" && cd == false)
        {
            k--;
        }
    }
}
