/*
 * Runs a boss fight. The boss waits until the player passes x = 9 (or starts at once when boss2 is
 * set), locks the camera and jumps into the arena. While idle on the ground it picks a charge, a
 * hop toward the player or a special pose every 1.75 s. Each time hit points fall to thresh, it
 * leaps away with contact damage off and, on landing, runs one of three timed attack sequences
 * before jumping back in. The state string and the ground landings in OnCollisionEnter2D drive
 * this cycle, and many steps are timed with Invoke and share the animator's "special" value.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class KongHard : MonoBehaviour
{
    GameObject target;
    Animator anim;
    Rigidbody2D rb;
    public float chargeSpeed;
    float x;
    /// <summary>
    /// Phase string: "ready" before the first landing, then "idle", "charge" or "special". Charge
    /// acts only in "idle", and the landing logic branches on it.
    /// </summary>
    public string state = "ready";
    public GameObject[] fruits;
    public GameObject cam;
    bool fightStarted;
    public GameObject border;
    public GameObject[] monkey;
    public GameObject barrel;
    public GameObject spawner;
    GameObject thrownBarrel;
    /// <summary>
    /// HP level that triggers JumpOut. It drops by 8 each time it fires, e.g. 40 fires at HP 38 and
    /// becomes 32.
    /// </summary>
    public float thresh;
    HitPoints hp;
    /// <summary>
    /// Debounce for landings, cleared by Refresh 0.3 s after each one.
    /// </summary>
    bool cd;
    public GameObject slime;
    /// <summary>
    /// Barrel kind used by Bochka: 0 is plain, 1 gets bee as its death prefab. Slime sets it and
    /// StopStomp resets it.
    /// </summary>
    int type;
    public GameObject effet;
    public GameObject specEffect;
    public GameObject bee;
    public bool boss2;
    public AudioClip sonic;
    public AudioClip msc;
    public bool cryStart;
    void Start()
    {
        this.target = GameObject.FindGameObjectWithTag("player");
        this.rb = GetComponent<Rigidbody2D>();
        this.anim = GetComponent<Animator>();
        // First decision comes 1.75 s after start, then every 1.75 s. Charge ignores calls unless
        // the boss is idle and grounded.
        InvokeRepeating("Charge", 1.75f, 1.75f);
        hp = GetComponent<HitPoints>();
    }
    void Update()
    {
        if(state == "charge")
        {
            // Reapplied each frame so the charge keeps a constant horizontal speed with no
            // vertical motion until StopCharge.
            rb.velocity = new Vector2(x, 0);
        }
        // Runs once. fightStarted stays true afterwards, so the arena lock, music switch and entry jump
        // never repeat.
        if(fightStarted == false)
        {
            if(target.transform.position.x > 9||boss2 == true)
            {
                {
                    fightStarted = true;
                    cam.GetComponent<CameraShake>().enabled = true;
                    // Setting minX to maxX pins the camera's left limit, so it can no longer
                    // scroll back.
                    cam.GetComponent<PlayerCamera>().minX = cam.GetComponent<PlayerCamera>().maxX;
                    if(boss2 == false)
                    {
                        border.transform.position = new Vector3(11.79f, -2.98f, 0);
                    }
                    if(cryStart == true)
                    {
                        anim.SetFloat("special", 1);
                        Invoke("JumpIn", 1.5f);
                        if(msc!=null)
                        {
                            target.GetComponent<AudioSource>().clip = msc;
                            target.GetComponent<AudioSource>().Play();
                            GameObject.Find("ambient").GetComponent<AudioSource>().Stop();
                        }
                    }
                    else
                    {
                        JumpIn();
                    }
                }
            }
        }
        // Checked only while idle, so a drop below thresh during a charge or an attack waits until
        // the boss is idle again.
        if(state == "idle" && hp.currentHP<=thresh)
        {
            thresh -= 8;
            JumpOut();
        }
    }
    void Kagovec()
    {
        GetComponent<Effector>().Spawn(0);
    }
    void Charge()
    {
        // The integer range gives 0..10: 7..10 charges, 0..3 jumps and 4..6 plays special 6, about
        // 4, 4 and 3 chances in 11.
        int rand = Random.Range(0,11);
        if(state == "idle")
        {
            // Zero vertical velocity means the boss is standing on the ground; calls while
            // airborne do nothing.
            if(rb.velocity.y == 0)
            {
                if(rand > 6)
                {
                    x = chargeSpeed;
                    // Negated when the boss is right of the player, so it always runs toward them.
                    if(transform.position.x > target.transform.position.x)
                    {
                        x *= -1;
                    }
                    anim.SetBool("charge", true);
                    Invoke("StopCharge", Random.Range(0.5f, 1f));
                    state = "charge";
                    rb.velocity = new Vector2(x, 0);
                    // Flips the sprite when the sign of its scale points away from the player.
                    if((target.transform.position.x>transform.position.x&&transform.localScale.x < 0)||(target.transform.position.x < transform.position.x && transform.localScale.x>0))
                    {
                        Vector3 scale = transform.localScale;
                        scale.x = -1 * scale.x;
                        transform.localScale = scale;
                    }
                }
                else if (rand < 4)
                {
                    Jump();
                }
                else
                {
                    anim.SetFloat("special", 6);
                    state = "special";
                    Invoke("StopCharge", 2.2f);
                }
            }
        }
    }
    /// <summary>
    /// Ends both a charge and the special-6 pose and returns to idle, so the next Charge tick can
    /// act.
    /// </summary>
    void StopCharge()
    {
        state = "idle";
        anim.SetBool("charge", false);
        anim.SetFloat("special", 0);
        rb.velocity = Vector2.zero;
    }
    void Stomp()
    {
        anim.SetFloat("special", 2);
        Invoke("StopStomp", 2);
    }
    /// <summary>
    /// Drops three random fruits across the camera's width. The integer Random.Range(5, 7) puts
    /// them 5 or 6 units above the camera's centre.
    /// </summary>
    void Spawn()
    {
        cam.GetComponent<CameraShake>().shakeDuration = 0.6f;
        for(int i = 0; i < 3; i++)
        {
            int rand = Random.Range(0, fruits.Length);
            GameObject fruit = Instantiate(fruits[rand], new Vector3(Camera.main.transform.position.x + Random.Range(-6.8f,6.8f), Camera.main.transform.position.y + Random.Range(5, 7), 0), Quaternion.identity);
            fruit.transform.localScale *= 1.5f;
        }
    }
    void Cry()
    {
        anim.SetFloat("special", 1);
        Invoke("CrySpawn", 1.6f);
        Invoke("StopStomp", 2);
    }
    /// <summary>
    /// Sends eight minions in from x 20 to 22, moving left at 3 to 10 units per second. A float
    /// roll above 4 picks monkey[0] near ground height, otherwise monkey[1] higher up, and boss2
    /// lowers both by 0.5.
    /// </summary>
    void CrySpawn()
    {
        CustomAudio.PlayClipAt(Resources.Load<AudioClip>("new_sounds/monkeyRun"), target.transform.position);
        for (int i = 0; i < 8; i++)
        {
            float yOffset = 0;
            if(boss2==true)
            {
                yOffset = -0.5f;
            }
            float rand = Random.Range(0,10);
            if(rand>4)
            {
                GameObject minion = Instantiate(monkey[0], new Vector3(Random.Range(20, 23), Random.Range(-1.9f, -2f)+yOffset, 0), Quaternion.identity);
                minion.GetComponent<Rigidbody2D>().velocity = new Vector2(Random.Range(-10, -2), 0);
            }
            else
            {
                GameObject minion = Instantiate(monkey[1], new Vector3(Random.Range(20, 23), Random.Range(-1.1f, -0.1f)+yOffset, 0), Quaternion.identity);
                minion.GetComponent<Rigidbody2D>().velocity = new Vector2(Random.Range(-10, -2), 0);
            }
        }
    }
    void Barell()
    {
        anim.SetFloat("special", 3);
        Invoke("Throw", 1);
        Invoke("StopStomp", 1.4f);
    }
    /// <summary>
    /// Uses the same animation and timing as Barell but sets type to 1. StopStomp at 1.4 s resets
    /// it, so only a Bochka call in between gets the bee variant.
    /// </summary>
    void Slime()
    {
        anim.SetFloat("special", 3);
        Invoke("Throw", 1);
        Invoke("StopStomp", 1.4f);
        type = 1;
    }
    void Throw()
    {
    }
    /// <summary>
    /// Creates the barrel at spawner and keeps it in thrownBarrel for Pora. Both kinds get the same
    /// upward toss, and type 1 also sets bee as its death prefab.
    /// </summary>
    void Bochka()
    {
        thrownBarrel = Instantiate(barrel, spawner.transform.position, Quaternion.identity);
        if(type == 0)
        {
            thrownBarrel.GetComponent<Rigidbody2D>().gravityScale = 1;
            thrownBarrel.GetComponent<Rigidbody2D>().velocity = new Vector2(Random.Range(-5, -8), Random.Range(12, 20));
        }
        else
        {
            thrownBarrel.GetComponent<Rigidbody2D>().gravityScale = 1;
            thrownBarrel.GetComponent<Rigidbody2D>().velocity = new Vector2(Random.Range(-5, -8), Random.Range(12, 20));
            thrownBarrel.GetComponent<Particles>().deathPrefab = bee;
        }
    }
    /// <summary>
    /// Acts on the latest barrel from Bochka, so Bochka must have run first.
    /// </summary>
    void Pora()
    {
        thrownBarrel.GetComponent<Jumping>().enabled = true;
        thrownBarrel.GetComponent<Jumping>().speed = new Vector2(0, 12);
    }
    void StopStomp()
    {
        anim.SetFloat("special", 0);
        type = 0;
    }
    private void OnCollisionEnter2D(Collision2D collision)
    {
        // Handles landings only: ground contact other than the object named vodka, at most once
        // per 0.3 s.
        if(collision.gameObject.tag=="ground" && cd==false && collision.gameObject.name!="vodka")
        {
            if(transform.position.y<1)
            {
                Instantiate(Resources.Load<GameObject>("effects/dirt_wave_damage"), transform.position, Quaternion.identity);
            }
            cam.GetComponent<CameraShake>().shakeDuration = 0.2f;
            // Removes horizontal drift so the boss stops where it lands.
            rb.velocity = new Vector2(0, rb.velocity.y);
            cd = true;
            Invoke("Refresh", 0.3f);
            GetComponent<Effector>().Spawn(0);
            if(sonic!=null)
            {
                CustomAudio.PlayClipAt(sonic, transform.position);
            }
            // Landing from Jump, JumpIn or the intro (state special or ready) returns the boss to
            // idle, but only once the fight has started.
            if (state == "special" || state == "ready") {
                if(fightStarted == true)
                {
                    state = "idle";
                }
            }
            else if(state == "idle")
            {
                // JumpOut leaves the state at idle, so its landing reaches this branch and starts
                // an attack sequence. The invoked JumpIn later brings the boss back.
                if(rb.velocity.y <= 0)
                {
                    state = "special";
                    // Case 0: stomps at 0.5 s and 4 s, return at 10 s. Case 1: slime at 0.5 s,
                    // barrels at 3 s and 5 s, return at 11 s. Case 2: cry at 2 s, return at 10 s.
                    int rand = Random.Range(0,3);
                    switch (rand)
                    {
                        case 0:
                        for (int i = 0; i < 2; i++) {
                            Invoke("Stomp", 0.5f + i * 3.5f);
                        }
                        Invoke("JumpIn", 10);
                        break;
                        case 1:
                        for (int i = 0; i < 2; i++) {
                            Invoke("Barell", 3 + i * 2f);
                        }
                        Invoke("Slime", 0.5f);
                        Invoke("JumpIn", 11);
                        break;
                        case 2:
                        Invoke("Cry", 2f);
                        Invoke("JumpIn", 10);
                        break;
                    }
                }
            }
            // Clears the jump animation on every accepted landing, whatever the state.
            anim.SetBool("jump", false);
        }
    }
    void Refresh() {
        cd = false;
    }
    void JumpIn() {
        // Turns contact damage on and leaps left at a random speed: x between -7 and -3.4, y from
        // 12 to 23.
        GetComponentInChildren<Bullets>().damage = 1;
        anim.SetFloat("special", 0);
        anim.SetBool("jump", true);
        rb.velocity = new Vector2(Random.Range(-3.4f,-7f), Random.Range(12, 24));
    }
    void JumpOut() {
        // Turns contact damage off, faces left and leaps toward x = 15.2 (or -4.52 with boss2),
        // with vx scaled by the distance. From x = 5, vx = 10.2 * 1.15 = 11.73.
        GetComponentInChildren<Bullets>().damage = 0;
        transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x) * -1, transform.localScale.y, transform.localScale.z);
        anim.SetBool("jump", true);
        float vx = (15.2f - transform.position.x) * 1.15f;
        float vy = 20;
        if (boss2 == true) {
            vx = (-4.52f - transform.position.x) * 1.1f;
            vy = 22;
        }
        rb.velocity = new Vector2(vx, vy);
    }
    public void SpawnWave() {
        Instantiate(Resources.Load<GameObject>("effects/soundWave"), transform.position + new Vector3(0, 0.9f, 0), Quaternion.identity);
    }
    void Jump() {
        if((target.transform.position.x>transform.position.x&&transform.localScale.x < 0)||(target.transform.position.x < transform.position.x && transform.localScale.x>0))
        {
            Vector3 scale = transform.localScale;
            scale.x = -1 * scale.x;
            transform.localScale = scale;
        }
        // Marks the hop as special, so its landing returns to idle instead of starting an attack
        // sequence.
        state = "special";
        anim.SetBool("jump", true);
        // The horizontal speed covers the gap plus up to 0.25 in about 0.75 s; a player 3 units to
        // the right gives 4 to 4.33.
        float x = ((target.transform.position.x - transform.position.x) + Random.Range(0, 0.25f)) / 0.75f;
        float y = 15;
        rb.velocity = new Vector2(x, y);
    }
    public void CastEffect()
    {
        // Spawns effet at the boss, enlarged 1.5 times.
        GameObject effect = Instantiate(effet, transform.position, Quaternion.identity);
        effect.transform.localScale *= 1.5f;
    }
}
