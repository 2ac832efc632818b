/*
 * Enemy behaviour with two modes chosen by seeker. After 0.5 s, and then every `time` seconds,
 * Seek picks a player-tagged object within range horizontally and yrange vertically; when several
 * match, the last one in the array wins. In attack mode it winds up through the Animator float
 * "attack", turns toward the target and schedules Attack. Attack launches the Rigidbody2D in a
 * straight line at the target, then either destroys the object after cstm seconds or lets Stop
 * reset it so another attack can start. In seeker mode Update steers the body toward the target
 * every frame, and Seek only toggles box.
 */
using UnityEngine;

public class DetectAttack : MonoBehaviour 
{
	public float range;
	public float yrange = 10;
	GameObject target;
	public float timeBeforeAttack;
	/// <summary>
	/// Read once by InvokeRepeating in Start, so changing it later does not change the scan
	/// interval.
	/// </summary>
	public float time = 0.5f;
	public float speed;
	public bool right;

	public bool oneAttack;
    public bool seeker;
    /// <summary>
    /// Horizontal dead zone in Update: no x movement while within rndx of the target.
    /// </summary>
    public float rndx;
    /// <summary>
    /// Vertical dead zone in Update, used the same way as rndx.
    /// </summary>
    public float yfactor = 0.5f;
    public BoxCollider2D box;

    public Vector2 floatingRange;

    public bool lockYspeed;

    public float cstm = 5;

    /// <summary>
    /// Fetched only in seeker mode; only the seeker branch of Update uses it.
    /// </summary>
    Rigidbody2D rb;


	void Start ()
	{
        if (seeker)
        {
            rb = GetComponent<Rigidbody2D>();
        }
		InvokeRepeating("Seek", 0.5f, time);
	}

	void Seek()
	{
		// Cleared on each scan, so with no player in range target stays null and a seeker's
		// velocity drops to zero in Update.
		target = null;
		GameObject[] players = GameObject.FindGameObjectsWithTag("player");

        foreach (GameObject player in players)         // Проходим по всем объектам в массиве с тэгом player
        if (Mathf.Abs(player.transform.position.x - transform.position.x) <= range)
        {
            if (Mathf.Abs(player.transform.position.y - transform.position.y) <= yrange)
            {
                target = player;
            }
        }
        if (!seeker)
        {
            // The "attack" value acts as a state: 0 idle, 1 winding up, 2 in flight. The < 1 check
            // stops a later scan from scheduling a second Attack while one is pending or flying.
            if (target != null && GetComponent<Animator>().GetFloat("attack") < 1)
            {
                GetComponent<Animator>().SetFloat("attack", 1);
                Invoke("Attack", timeBeforeAttack);
                // right records the sign of localScale.x, so flipping both keeps the sprite facing
                // the target.
                if ((right && transform.position.x > target.transform.position.x) || (!right && transform.position.x < target.transform.position.x))
                {
                    Vector3 scale = transform.localScale;
                    scale.x = scale.x * -1;
                    transform.localScale = scale;
                    right = !right;
                }
            }
        }
        else
        {
            if (box != null)
            {
                // Flips on each scan, so the box alternates between enabled and disabled every
                // `time` seconds.
                box.enabled = !box.enabled;
            }
        }
	}

	void Attack()
	{
		GetComponent<Animator>().SetFloat("attack", 2);
        if(target == null)
        {
            // Seek can clear target between scheduling and Attack; in that case the shot aims at
            // the main camera's position.
            target = Camera.main.gameObject;
        }
		// Distance is measured to a point 1 unit above the target, and yspeed aims 0.6 above it.
		// Example: dx = 3, dy = 3 gives dist = 5; at speed 10, travelTime = 0.5, xspeed = 6 and
		// yspeed = 3.6 / 0.5 = 7.2.
		float dist = Mathf.Sqrt( Mathf.Pow((target.transform.position.x - transform.position.x), 2) + Mathf.Pow((target.transform.position.y +1- transform.position.y), 2));
		float travelTime = dist / speed;
		float yspeed = (target.transform.position.y +0.6f- transform.position.y) / travelTime;
		float xspeed = (target.transform.position.x - transform.position.x) / travelTime;

        // Facing is set here from the flight direction, without updating right.
        if (xspeed > 0)
        {
            transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x), transform.localScale.y, transform.localScale.z);
        }
        else
        {
            transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x) * -1, transform.localScale.y, transform.localScale.z);
        }

		if (oneAttack)
		{
			Destroy (gameObject, cstm);
		}
		else
		{
			// Stop runs 0.2 s after the expected arrival, zeroing velocity and returning "attack"
			// to 0.
			Invoke("Stop",travelTime+0.2f);
		}

		GetComponent<Rigidbody2D>().velocity = new Vector2 (xspeed, yspeed);

		// Atan gives -90 to 90, so the tilt ignores which side the
		// target is on, and Rotate adds to the current rotation, which only Stop resets.
		transform.Rotate(new Vector3(0,0,Mathf.Rad2Deg * Mathf.Atan ((target.transform.position.y - transform.position.y) / (target.transform.position.x - transform.position.x))));
	}

	void Stop()
	{
		transform.rotation = Quaternion.identity;
		GetComponent<Rigidbody2D>().velocity = Vector2.zero;
		GetComponent<Animator>().SetFloat("attack", 0);
	}

    private void Update()
    {
        if (seeker)
        {
            float rx = 0;
            float ry = 0;
            if (target != null)
            {
                // Example: target x = 10, rndx = 1. Standing at 12 gives rx = -speed; standing at
                // 10.5 gives 0.
                if ((transform.position.x > (target.transform.position.x + rndx)) || (transform.position.x < (target.transform.position.x - rndx)))
                {
                    if (target.transform.position.x < transform.position.x)
                    {
                        rx = speed * -1;
                    }
                    else if (target.transform.position.x > transform.position.x)
                    {
                        rx = speed;
                    }
                }
                if ((transform.position.y > (target.transform.position.y + yfactor)) || (transform.position.y < (target.transform.position.y - yfactor)))
                {
                    if (target.transform.position.y < transform.position.y)
                    {
                        ry = speed * -1;
                    }
                    else if (target.transform.position.y > transform.position.y)
                    {
                        ry = speed;
                    }
                }
            }

            if (lockYspeed)
            {
                ry = 0;
            }
            // Velocity is overwritten every frame, so any other push on the body is replaced.
            rb.velocity = new Vector2(rx, ry);

            // Turns only when moving against the current facing; rx = 0 leaves the facing
            // unchanged.
            if ((right && rx < 0) || (!right && rx > 0))
            {
                Vector3 scale = transform.localScale;
                scale.x = scale.x * -1;
                transform.localScale = scale;
                right = !right;
            }
        }
    }
}
