/*
 * Moves the body sideways at constant speed, flipping direction on hitting "ground"-tagged
 * objects, with a one-second cooldown between flips.
 */
using UnityEngine;

public class RollingStone : MonoBehaviour
{
    Rigidbody2D rb;
    int direction = -1;
    /// <summary>
    /// True blocks flips; Sergey clears it one second after Start or a flip.
    /// </summary>
    bool cd = true;
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        Invoke("Sergey",1);
    }
    void Update()
    {

        rb.velocity = new Vector2(11 * direction, rb.velocity.y);

    }
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "ground" && !cd)
        {
            direction *= -1;
            cd = true;
            Invoke("Sergey", 1);
        }
    }
    private void Sergey()
    {
        cd=false;
    }
}
