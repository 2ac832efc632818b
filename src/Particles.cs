/*
 * Sets up a spawned effect or projectile in Start from inspector flags: growth, wobble, night
 * material, lifetime, launch velocity, glow colour and starting rotation. Its life ends in one of
 * three ways: Destr after time, a ground trigger unless groundLife is set, or the sdst countdown,
 * which freezes and grows it before calling Destr. Destr and OnCollisionEnter2D can spawn
 * deathPrefab, scaled by this object's x scale relative to scl. Damage reads box size and a
 * penetration value from an underscore-separated string and hits HitPoints components in that box.
 * AiSound plays a clip only near the camera.
 */
using UnityEngine;

public class Particles : MonoBehaviour
{
    public float time;
    public bool groundLife;
    public Vector2 speed;
    public bool prefab;
    public GameObject deathPrefab;
    public int layer;
    public float damage;
    GameObject death;
    public Vector2 fluctuation;
    Rigidbody2D rb;

    public bool glowing;
    public bool randomStartingRotation;
    public AudioClip otskok;

    public bool customGrnd;
    public bool gnomoboi;
    public bool eponec;

    public bool sdst;
    public float selfDestruct;
    public float rate;
    public GameObject effector;
    public float scaleUp;
    public float scl = 1;

    int fluxSign = 1;

    void Start()
    {
        if (scaleUp != 0)
        {
            // Growth compounds every 0.2 seconds, starting at once. A scaleUp of 1.1 makes six
            // calls in the first second, for about 1.77 times the size.
            InvokeRepeating("ScaleUp", 0, 0.2f);
        }
        if (gnomoboi && Camera.main.GetComponent<PlayerCamera>().customForce != 0)
        {
            // Copies the camera's customForce into the child HeadEffects only when it is non-zero.
            GetComponentInChildren<HeadEffects>().force = Camera.main.GetComponent<PlayerCamera>().customForce;
        }

        if (GetComponent<AudioSource>())
        {
            GetComponent<AudioSource>().minDistance = CustomAudio.min;
            GetComponent<AudioSource>().maxDistance = CustomAudio.max;
        }


        rb = GetComponent<Rigidbody2D>();

        if (fluctuation != Vector2.zero)
        {
            InvokeRepeating("Flux", 0, 0.5f);
        }

        // At night, sprites get the camera's shd material. An object with NoShadow on its root is
        // skipped entirely, and children are skipped one by one if they carry NoShadow.
        if (Camera.main.GetComponent<PlayerCamera>() && Camera.main.GetComponent<PlayerCamera>().nightTIme)
        {
            if (!GetComponent<NoShadow>())
            {
                if (GetComponent<SpriteRenderer>())
                {
                    GetComponent<SpriteRenderer>().material = Camera.main.GetComponent<PlayerCamera>().shd;
                }
                foreach (SpriteRenderer s in GetComponentsInChildren<SpriteRenderer>())
                {
                    if (!s.gameObject.GetComponent<NoShadow>())
                    {
                        s.material = Camera.main.GetComponent<PlayerCamera>().shd;
                    }
                }
            }
        }


        if (time != 0)
        {
            Invoke("Destr", time);
        }
        if (speed != Vector2.zero)
        {
            if (!prefab)
            {
                // Non-prefab particles scatter sideways. A speed of (4, 3) gives any x from -4 to
                // 4 and a fixed y of 3.
                GetComponent<Rigidbody2D>().velocity = new Vector2(speed.x * Random.Range(-1f, 1f), speed.y);
            }
            else
            {
                GetComponent<Rigidbody2D>().velocity = new Vector2(speed.x, speed.y);
            }
        }

        if (glowing)
        {
            // Each channel is kept between 0.6 and 1 so the colour stays light, and the same
            // colour is shared by the sprite, the child light and the particle system.
            Color col = new Color(Random.Range(0.6f, 1), Random.Range(0.6f, 1), Random.Range(0.6f, 1));
            GetComponent<SpriteRenderer>().color = col;
            GetComponentInChildren<Light>().color = col;
            GetComponentInChildren<ParticleSystem>().startColor = col;
        }

        if (randomStartingRotation)
        {
            transform.Rotate(0, 0, Random.Range(-170f, 170f));
        }
    }

    void ScaleUp()
    {
        transform.localScale *= scaleUp;
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        // A ground trigger destroys the particle at once, without the deathPrefab that Destr would
        // spawn.
        if (collision.gameObject.tag == "ground" && !groundLife)
        {
            Destroy(gameObject);
        }
    }

    void Flux()
    {
        // fluxSign alternates sign so the pushes cancel out over time and the particle wobbles instead of
        // drifting.
        fluxSign *= -1;

        rb.velocity = new Vector2(rb.velocity.x + fluctuation.x * fluxSign * Random.Range(0.9f, 1.1f), rb.velocity.y + fluctuation.y * fluxSign * Random.Range(0.9f, 1.1f));
    }

    void Destr()
    {
        // Destroy takes effect at the end of the frame, so transform is still readable below for
        // placing and scaling the death effect.
        Destroy(this.gameObject);
        if (deathPrefab != null)
        {
            if (!effector)
            {
                death = Instantiate(deathPrefab, transform.position, Quaternion.identity);
            }
            else
            {
                death = Instantiate(deathPrefab, effector.transform.position, Quaternion.identity);
            }
            // The death effect scales by |scale.x| / scl. An x scale of 2 with scl 1 doubles it.
            death.transform.localScale *= Mathf.Abs(transform.localScale.x) / scl;
        }
    }

    void Damage(string dmg_x_y_pen)
    {
        string[] vals = dmg_x_y_pen.Split('_');

        // Fields 1 and 2 give the box width and height, parsed with the invariant culture so "1.5"
        // works in any locale. They are scaled by |scale| / scl. "a_2.5_1_3" at scale 2 with scl 1
        // gives a 5 by 2 box on layer mask layer.
        Collider2D[] hitEnemies = Physics2D.OverlapBoxAll(this.transform.position, new Vector2(System.Convert.ToSingle(vals[1], System.Globalization.CultureInfo.InvariantCulture) * Mathf.Abs(transform.localScale.x) / scl, System.Convert.ToSingle(vals[2], System.Globalization.CultureInfo.InvariantCulture) * Mathf.Abs(transform.localScale.y) / scl), 0, layer);
        for (int i = 0; i < hitEnemies.Length; i++)
        {
            if (hitEnemies[i].gameObject.GetComponent<HitPoints>() != null && hitEnemies[i].gameObject.GetComponent<HitPoints>())
            {
                // The damage amount comes from the damage field, and field 3 of the string is
                // passed as a short.
                hitEnemies[i].GetComponent<HitPoints>().TakeDamage(damage, System.Convert.ToInt16(vals[3]), 322, 0, string.Empty);
            }
        }
    }

    public void EffectSpawn()
    {
        Instantiate(deathPrefab, effector.transform.position, Quaternion.identity);
    }

    public void AiSound(AudioClip sound)
    {
        // The clip plays only inside a 6.5 unit square around the camera, not a circle.
        if (Mathf.Abs(this.transform.position.x - Camera.main.transform.position.x) < 6.5f)
        {
            if (Mathf.Abs(this.transform.position.y - Camera.main.transform.position.y) < 6.5f)
            {
                CustomAudio.PlayClipAt(sound, this.transform.position, 1);
            }
        }
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        // With customGrnd, every collision spawns deathPrefab, whatever it hits.
        if (customGrnd)
        {
            death = Instantiate(deathPrefab, transform.position, Quaternion.identity);
            death.transform.localScale *= Mathf.Abs(transform.localScale.x) / scl;
        }
        // A bounce sounds only on ground not named "vodka", and only when otskok is set. eponec
        // selects the Effector on a child instead of on this object.
        if (collision.gameObject.tag == "ground" && collision.gameObject.name != "vodka" && otskok != null)
        {
            CustomAudio.PlayClipAt(otskok, this.transform.position, 1);
            if (!eponec) GetComponent<Effector>().Spawn(0);
            else GetComponentInChildren<Effector>().Spawn(0);
        }
    }

    void Update()
    {
        { //правила, которые выполняются каждый кадр
            if (sdst)
            {
                selfDestruct -= Time.deltaTime;

                if (selfDestruct < 0)
                {
                    rb.velocity = Vector2.zero;
                    // Once the countdown passes zero, the particle stops and its scale grows by
                    // rate/110 each frame. A rate of 11 adds 10 percent per frame. z is set to 0.
                    transform.localScale = new Vector3(transform.localScale.x * (1f + rate / 110), transform.localScale.y * (1f + rate / 110), 0);
                }

                // Growth lasts 0.8 seconds past zero before Destr.
                if (selfDestruct < -0.8f)
                {
                    Destr();
                }
            }
        }
    }
}
