/*
 * Moves a 2D rigidbody at a constant velocity and reverses it on two independent timers: every
 * timeX seconds the horizontal speed flips and the object is mirrored, and every timeY seconds the
 * vertical speed flips.
 */
using UnityEngine;

public class brevnofly : MonoBehaviour
{
  public float timeY;
  public float timeX;
  public float speedY;
  public float speedX;
    // Start is called before the first frame update
    void Start()
    {
       GetComponent<Rigidbody2D>().velocity = new Vector2( speedX,speedY);
         // The first flip comes after one full period, so the start velocity lasts timeX seconds.
         InvokeRepeating("TurnX", timeX, timeX);
          InvokeRepeating("TurnY", timeY, timeY);
        
    }
 
    // Update is called once per frame
    void Update()
    {
        
    }
    void TurnX()
    {
        GetComponent<Rigidbody2D>().velocity = new Vector2(GetComponent<Rigidbody2D>().velocity.x * -1,  GetComponent<Rigidbody2D>().velocity.y);
           // Negating scale.x mirrors the object to face its new horizontal direction.
           GetComponent<Transform>().localScale = new Vector3( GetComponent<Transform>().localScale.x * -1,  GetComponent<Transform>().localScale.y,  GetComponent<Transform>().localScale.z);
    }
        void TurnY()
    {

        GetComponent<Rigidbody2D>().velocity = new Vector2(GetComponent<Rigidbody2D>().velocity.x,  GetComponent<Rigidbody2D>().velocity.y * -1);
    }
}
