/*
 * Drives a 2D boss that chooses timed actions through chains of Invoke calls and moves by setting
 * its Rigidbody2D velocity directly. Update starts the fight once the player passes an x position.
 * It restarts the attack loop each time hit points drop below a falling threshold. While the
 * animator's mode is 1 or visible is set, it steers toward the player until close enough to call
 * Attack. Strike chooses between a lunge (Prep then Melee), a shot (ShotPrep then Shot) and a
 * spiderling summon, then schedules itself again. The cd flag blocks steering while an action runs
 * and Stop clears it, while shot tells Damage whether to hit in a box at the spawner or fire a
 * projectile.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Rendering;
using UnityEngine.Scripting;
using UnityEngine.U2D;
using UnityEngine.UI;

public class Broodmother : MonoBehaviour
{
    /// <summary>
    /// Used as a travel time in seconds, not a speed: ChangePos, ChangeMod and Melee divide the
    /// distance by it to get a velocity, and the same value sets the delay of the follow-up call.
    /// </summary>
    public float speed;

    private Animator anim;

    private Rigidbody2D rb;

    /// <summary>
    /// While true, Update returns before steering; moves and attacks set it, and Stop or ChangeMod2
    /// clear it.
    /// </summary>
    private bool cd;

    public GameObject player;

    public GameObject spawner;

    public GameObject bullet;

    /// <summary>
    /// Set by Shot and cleared by Stop; Damage fires a projectile while it is true and hits in
    /// melee otherwise.
    /// </summary>
    private bool shot;

    private float velX;

    private float velY;

    public bool potnik;

    public GameObject pavel;

    public GameObject[] eyes;

    public Light eyelight;

    /// <summary>
    /// Counts Strike calls made while seek is false; reaching 6 hands over to the chase mode
    /// through ChangeMod.
    /// </summary>
    private int count;

    /// <summary>
    /// Hit point level that triggers a reset in Update; it drops by 10 each time, so with the
    /// default the resets come below 30, then below 20, then below 10.
    /// </summary>
    public int thresh = 30;

    public float spd = 7f;

    private HitPoints hp;

    public bool seek;

    public bool visible;

    /// <summary>
    /// Random targets in ChangePos take x from the rangaX bounds and y from the rangaY bounds.
    /// </summary>
    public Vector2 rangaX = new Vector2(60.7f, 69.8f);

    public Vector2 rangaY = new Vector2(-1.8f, -0.2f);

    public bool boss2;

    public AudioClip snd;

    public AudioClip mus;

    public AudioClip mus2;

    public Transform[] spiderSpawn;

    /// <summary>
    /// Set after a summon, so later Strike rolls that would summon fire a shot instead; only a
    /// threshold reset in Update clears it.
    /// </summary>
    private bool spawnCd;

    private void Start()
    {
        anim = GetComponent<Animator>();
        rb = GetComponent<Rigidbody2D>();
        // Whatever Light was assigned in the Inspector is replaced by the first Light found on
        // this object or its children.
        eyelight = GetComponentInChildren<Light>();
        hp = GetComponent<HitPoints>();
    }

    /// <summary>
    /// Picks the next attack and schedules the next Strike, so the loop runs until CancelInvoke or
    /// the count limit. The roll is 0 to 10: 7 to 10 lunges when seek is false, 0 to 3 shoots, and
    /// 4 to 6 summons, with spawnCd turning every non-lunge roll into a shot. With seek true the
    /// lunge is never chosen, so 7 to 10 also reach the summon branch.
    /// </summary>
    private void Strike()
    {
        if (!seek)
        {
            count++;
        }
        // On the sixth counted call the loop stops rescheduling itself; ChangeMod runs after 2 s
        // and ChangeMod2 then sets mode 1, so the chase in Update takes over.
        if (count >= 6)
        {
            count = 0;
            Invoke("ChangeMod", 2f);
            return;
        }
        int roll = UnityEngine.Random.Range(0, 11);
        if (roll > 6 && !seek)
        {
            Invoke("Prep", 0.2f);
            if (!seek)
            {
                Invoke("Strike", 2.5f);
            }
            else
            {
                Invoke("Strike", 1.5f);
            }
        }
        else if (roll < 4 || spawnCd)
        {
            Invoke("ShotPrep", 0.2f);
            if (!seek)
            {
                Invoke("Strike", 2f);
            }
            else
            {
                Invoke("Strike", 2f);
            }
        }
        else
        {
            // Without spawn points the summon branch shoots instead, and spawnCd stays unset.
            if (spiderSpawn.Length > 0)
            {
                Invoke("CallSpider", 0.5f);
                Eye();
                spawnCd = true;
            }
            else
            {
                Invoke("ShotPrep", 0.2f);
            }
            if (!seek)
            {
                Invoke("Strike", 1.5f);
            }
            else
            {
                Invoke("Strike", 1.5f);
            }
        }
    }

    /// <summary>
    /// Spawns a spiderling at a random spawn point. Point 0 gets range 10 and is mirrored. Point 1
    /// gets range 6.5 (mirrored) or -6.5 with even odds, since Range(-5, 5) yields -5 to 4, and its
    /// time is halved. Other points keep the prefab values.
    /// </summary>
    private void CallSpider()
    {
        CustomAudio.PlayClipAt(snd, base.transform.position);
        int roll = UnityEngine.Random.Range(0, spiderSpawn.Length);
        UnityEngine.Object.Instantiate(Resources.Load<GameObject>("effects/banana_Dead"), spiderSpawn[roll].position, Quaternion.identity);
        GameObject spiderling = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("effects/spiderling"), spiderSpawn[roll].position, Quaternion.identity);
        if (roll == 0)
        {
            spiderling.GetComponent<HoverPlatform>().range = new Vector2(10f, 0f);
            spiderling.transform.localScale = new Vector3(Mathf.Abs(spiderling.transform.localScale.x) * -1f, spiderling.transform.localScale.y, 1f);
        }
        if (roll == 1)
        {
            roll = UnityEngine.Random.Range(-5, 5);
            if (roll < 0)
            {
                spiderling.GetComponent<HoverPlatform>().range = new Vector2(6.5f, 0f);
                spiderling.transform.localScale = new Vector3(Mathf.Abs(spiderling.transform.localScale.x) * -1f, spiderling.transform.localScale.y, 1f);
            }
            else
            {
                spiderling.GetComponent<HoverPlatform>().range = new Vector2(-6.5f, 0f);
            }
            spiderling.GetComponent<HoverPlatform>().time *= 0.5f;
        }
    }

    private void Herota()
    {
        player.GetComponent<AudioSource>().clip = mus;
        player.GetComponent<AudioSource>().Play();
    }

    private void Eyes()
    {
        Eye();
    }

    private void Update()
    {
        // Once the player's controller is disabled, the boss drifts down and to the left and
        // disables this component.
        if ((bool)player && !player.GetComponent<PlatformerController>().enabled)
        {
            rb.velocity = new Vector2(-2f, -2f);
            base.enabled = false;
        }
        // Cancels every pending invoke, so a reset also interrupts the chase mode; the boss
        // repositions, and the Strike loop restarts after 1.5 s.
        if (hp.currentHP < thresh)
        {
            spawnCd = false;
            thresh -= 10;
            CancelInvoke();
            anim.SetBool("attack", value: false);
            anim.SetFloat("mode", 0f);
            Invoke("ChangePos", 0.1f);
            Invoke("Strike", 1.5f);
        }
        // One-time arena start: potnik blocks repeats, the music is switched, the camera limits
        // are set and the first Strike is queued after 1 s.
        if (!potnik && player != null && player.transform.position.x > 64.3f && !seek)
        {
            player.GetComponent<AudioSource>().clip = mus2;
            player.GetComponent<AudioSource>().Play();
            Invoke("Herota", 0f);
            CustomAudio.PlayClipAt(snd, base.transform.position);
            potnik = true;
            Camera.main.GetComponent<PlayerCamera>().minX = 64.76f;
            pavel.transform.position = new Vector3(41.5f, -6.4f, 0f);
            Camera.main.GetComponent<PlayerCamera>().playerXmin = 57.8f;
            Invoke("Strike", 1f);
        }
        anim.SetFloat("speed", Mathf.Abs(rb.velocity.x) + Mathf.Abs(rb.velocity.y));
        // Steering runs only in mode 1 or when visible, with no action in progress and a player
        // present.
        if ((!(anim.GetFloat("mode") == 1f) && !visible) || cd || !(player != null))
        {
            return;
        }
        // Horizontal distance that counts as arrived: 0.9 normally and 0.15 when visible.
        float reachX = 0.9f;
        if (visible)
        {
            reachX = 0.15f;
        }
        if (Mathf.Abs(player.transform.position.x - base.transform.position.x) > reachX)
        {
            if (player.transform.position.x < base.transform.position.x)
            {
                velX = -1f * spd;
            }
            else if (player.transform.position.x > base.transform.position.x)
            {
                velX = spd;
            }
        }
        else
        {
            velX = 0f;
        }
        float reachY = 0.9f;
        if (visible)
        {
            reachY = 0.5f;
        }
        // When visible, the boss instead holds between 1.4 and 1.7 above the player: at 1.0 above
        // it rises, and at 2.0 above it sinks.
        if (!visible)
        {
            if (Mathf.Abs(player.transform.position.y - base.transform.position.y) > reachY)
            {
                if (player.transform.position.y < base.transform.position.y)
                {
                    velY = -1f * spd;
                }
                else if (player.transform.position.y > base.transform.position.y)
                {
                    velY = 1f * spd;
                }
            }
            else
            {
                velY = 0f;
            }
        }
        else if (base.transform.position.y - player.transform.position.y < 1.4f)
        {
            velY = 1f * spd;
        }
        else if (base.transform.position.y - player.transform.position.y > 1.7f)
        {
            velY = -1f * spd;
        }
        else
        {
            velY = 0f;
        }
        // Arriving on both axes triggers Attack, and cd stays set until Stop runs.
        if (velX == 0f && velY == 0f)
        {
            cd = true;
            Attack();
        }
        // Keeps the sign of scale x on the player's side; Damage passes this scale x to
        // TakeDamage.
        if (player.transform.position.x > base.transform.position.x && base.transform.localScale.x < 0f)
        {
            Flip();
        }
        if (player.transform.position.x < base.transform.position.x && base.transform.localScale.x > 0f)
        {
            Flip();
        }
        rb.velocity = new Vector2(velX, velY);
    }

    /// <summary>
    /// Shows or hides every eye sprite and the eye light together; the prep methods show them, and
    /// Attack and Stop hide them.
    /// </summary>
    private void Eye(bool show = true)
    {
        for (int i = 0; i < eyes.Length; i++)
        {
            eyes[i].GetComponent<SpriteRenderer>().enabled = show;
        }
        if (eyelight != null)
        {
            eyelight.enabled = show;
        }
    }

    private void Flip()
    {
        base.transform.localScale = new Vector3(base.transform.localScale.x * -1f, base.transform.localScale.y, 1f);
    }

    /// <summary>
    /// The visible eyes give a 0.3 s warning before Melee, as ShotPrep does before Shot.
    /// </summary>
    private void Prep()
    {
        Eye();
        Invoke("Melee", 0.3f);
    }

    private void ShotPrep()
    {
        Eye();
        Invoke("Shot", 0.3f);
    }

    /// <summary>
    /// Velocity is the offset divided by speed, so the boss reaches the random point after speed
    /// seconds, when Stop zeroes it. For example, going from x 62 to 68 with speed 2 moves it at 3
    /// per second. Setting mode 0 also takes it out of the chase.
    /// </summary>
    private void ChangePos()
    {
        anim.SetFloat("mode", 0f);
        cd = true;
        float targetX = UnityEngine.Random.Range(rangaX.x, rangaX.y);
        float targetY = UnityEngine.Random.Range(rangaY.x, rangaY.y);
        rb.velocity = new Vector2((targetX - base.transform.position.x) / speed, (targetY - base.transform.position.y) / speed);
        Invoke("Stop", speed);
    }

    /// <summary>
    /// Moves to one of two fixed points, picked by Range(-10, 10) being above 0 (9 of 20 values).
    /// boss2 selects the other pair of points. After speed seconds ChangeMod2 halts the boss and
    /// sets mode 1.
    /// </summary>
    private void ChangeMod()
    {
        cd = true;
        float targetY;
        float targetX;
        if (!boss2)
        {
            targetY = -5.4f;
            float roll = UnityEngine.Random.Range(-10, 10);
            targetX = 70.4f;
            if (roll > 0f)
            {
                targetX = 57.3f;
            }
        }
        else
        {
            targetY = -1.57f;
            float roll = UnityEngine.Random.Range(-10, 10);
            targetX = -14.22f;
            if (roll > 0f)
            {
                targetX = -5.1f;
            }
        }
        rb.velocity = new Vector2((targetX - base.transform.position.x) / speed, (targetY - base.transform.position.y) / speed);
        Invoke("ChangeMod2", speed);
    }

    private void ChangeMod2()
    {
        cd = false;
        rb.velocity = Vector2.zero;
        anim.SetFloat("mode", 1f);
    }

    /// <summary>
    /// Lunges toward the player's position plus a lead taken from the player's velocity. Inside x
    /// 56 to 71.39 the x lead is the velocity divided by speed and by 3.6. Outside that span it is
    /// 0.5 when the player moves right and 0 otherwise. The factors 3.1 and 2.7 speed up the plain
    /// travel time, and Attack halts the lunge after speed / 3.4 s.
    /// </summary>
    private void Melee()
    {
        if (player != null)
        {
            float leadX = 0f;
            leadX = ((player.transform.position.x < 71.39f && player.transform.position.x > 56f) ? (player.GetComponent<Rigidbody2D>().velocity.x / speed / 3.6f) : ((!(player.GetComponent<Rigidbody2D>().velocity.x > 0f)) ? 0f : 0.5f));
            cd = true;
            Vector2 leadPoint = new Vector2(player.transform.position.x + leadX, player.transform.position.y + player.GetComponent<Rigidbody2D>().velocity.y / speed / 6f);
            rb.velocity = new Vector2((leadPoint.x - base.transform.position.x) / speed * 3.1f, (leadPoint.y - base.transform.position.y) / speed * 2.7f);
            Invoke("Attack", speed / 3.4f);
        }
    }

    /// <summary>
    /// Plays the attack animation in place and marks shot, so Damage fires a projectile; Stop
    /// clears both after 0.4 s.
    /// </summary>
    private void Shot()
    {
        cd = true;
        rb.velocity = Vector2.zero;
        anim.SetBool("attack", value: true);
        Invoke("Stop", 0.4f);
        shot = true;
    }

    /// <summary>
    /// In mode 0 when not visible, the boss stops after 0.4 s and repositions at 0.6 s. Otherwise
    /// it holds for 1.1 s, or 0.4 s with seek set. Without a reposition, steering resumes once Stop
    /// clears cd.
    /// </summary>
    private void Attack()
    {
        Eye(show: false);
        rb.velocity = Vector2.zero;
        anim.SetBool("attack", value: true);
        if (anim.GetFloat("mode") == 0f && !visible)
        {
            Invoke("Stop", 0.4f);
            Invoke("ChangePos", 0.6f);
        }
        else if (!seek)
        {
            Invoke("Stop", 1.1f);
        }
        else
        {
            Invoke("Stop", 0.4f);
        }
    }

    /// <summary>
    /// In melee, each collider in a 1.2 by 1.5 box at the spawner on the given layer mask takes 2
    /// damage unless it is invulnerable. For a shot, the bullet is fired, or a webOrb on rolls 7 to
    /// 9, which is 3 chances in 10.
    /// </summary>
    private void Damage()
    {
        if (!shot)
        {
            float bounceOffHorizontalForce = 0f;
            Collider2D[] hits = Physics2D.OverlapBoxAll(spawner.transform.position, new Vector2(1.2f, 1.5f), 0f, 256);
            for (int i = 0; i < hits.Length; i++)
            {
                if (hits[i].gameObject.GetComponent<HitPoints>() != null && !hits[i].gameObject.GetComponent<HitPoints>().invul)
                {
                    hits[i].gameObject.GetComponent<HitPoints>().TakeDamage(2f, bounceOffHorizontalForce, 11, base.transform.localScale.x);
                }
            }
            return;
        }
        GameObject original = bullet;
        if (UnityEngine.Random.Range(0, 10) > 6)
        {
            original = Resources.Load<GameObject>("effects/webOrb");
        }
        GameObject projectile = UnityEngine.Object.Instantiate(original, spawner.transform.position, Quaternion.identity);
        // flightTime is the distance divided by 17, so the projectile speed is about 17 toward the
        // player, with the vertical part damped to 90%. For example, at 8.5 units away, flightTime is 0.5
        // and the speed is 17.
        float flightTime = Mathf.Sqrt(Mathf.Pow(player.transform.position.x - base.transform.position.x, 2f) + Mathf.Pow(player.transform.position.y - base.transform.position.y, 2f)) / 17f;
        float shotY = (player.transform.position.y - base.transform.position.y) / flightTime;
        float shotX = (player.transform.position.x - base.transform.position.x) / flightTime;
        projectile.GetComponent<Rigidbody2D>().velocity = new Vector2(shotX, shotY * 0.9f);
    }

    /// <summary>
    /// Ends any action: it hides the eyes, clears shot and cd, and halts movement, so steering in
    /// Update can resume.
    /// </summary>
    public void Stop()
    {
        Eye(show: false);
        shot = false;
        anim.SetBool("attack", value: false);
        cd = false;
        rb.velocity = Vector2.zero;
    }

    /// <summary>
    /// Ends the current action and at once starts a move to a new random point.
    /// </summary>
    public void Back()
    {
        Stop();
        ChangePos();
    }
}
