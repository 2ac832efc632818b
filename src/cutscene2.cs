/*
 * Plays a scripted cutscene as a chain of Invoke timers that starts in Start. Each step sets
 * velocities on rb and girl, switches animator parameters, sprites and lights, shows Dialogue
 * phrases, and schedules the next step by method name, so renaming any step breaks the chain. hard
 * chooses between a short walk that fades to credits and the long lever, cell, forest and village
 * sequence; chpok adds the pillage and sack scenes. Update pans this camera while panStopped is
 * false and scrolls the title during credits. Fade queues small steps on the
 * ScreenTransitionImageEffect mask, and a skip input fades out and loads the menu.
 */
using UnityEngine;

public class cutscene2 : MonoBehaviour
{
    public Rigidbody2D rb;
    ScreenTransitionImageEffect fading;
    public Animator anim;
    /// <summary>
    /// Starts false, so the camera pans from the first frame until Stop sets it.
    /// </summary>
    bool panStopped;
    public bool hard;

    public SpriteRenderer lever1;
    public SpriteRenderer lever2;

    public SpriteRenderer cell1;
    public SpriteRenderer cell2;

    /// <summary>
    /// Sign of the current fade: Fade2 adds fadeDir * 0.01 to the mask on each step.
    /// </summary>
    int fadeDir = 1;
    /// <summary>
    /// Camera pan per 1/60 s while panStopped is false, scaled by the frame time so the pan speed
    /// does not follow the frame rate.
    /// </summary>
    float panSpeed = 0.03f;
    public AudioClip snd;

    public Rigidbody2D cell;
    public Rigidbody2D girl;

    public Dialogue dial;
    public Dialogue dial2;
    public Dialogue dial3;

    public bool chpok;

    public GameObject coinspawner;
    public GameObject coin;

    public AudioClip sn2d;
    public Animator chest;

    public AudioClip doorOpen;
    public AudioClip doorClose;
    public GameObject door;
    public GameObject windows;
    public SpriteRenderer skies;
    public Light laga1;
    public Light laga2;
    public Light laga3;
    public SpriteRenderer stars1;
    public SpriteRenderer stars2;
    public SpriteRenderer stars3;
    public GameObject zorg;

    public UnityEngine.UI.Text tast;

    float timef;

    CameraShake cameraShake;

    public GameObject meshok;

    public GameObject titleText;
    bool titleGo;

    /// <summary>
    /// Starts at 0.3; each Dark call lowers it by 0.01, so Potemnenie's 20 calls end it at 0.1.
    /// </summary>
    float brightness = 0.3f;

    /// <summary>
    /// Latch so holding the skip input schedules TheEnd and the fade only once.
    /// </summary>
    bool skipPressed;

    AudioClip currentMusic;

    void Start()
    {
        // The text asset path is built from Localization.language under Resources/Localization.
        titleText.GetComponent<TextMesh>().text = (Resources.Load("Localization/" + Localization.language + "/credits2") as TextAsset).text;

        cameraShake = GetComponent<CameraShake>();
        AudioListener.volume = PlayerPrefs.GetFloat("volume");
        fading = GetComponent<ScreenTransitionImageEffect>();
        // Fades in: 100 Fade2 steps, 0.01 s apart, lower maskValue by 1 in total.
        Fade(-1);
        rb.velocity = new Vector2(2.02f, 0);
        anim.SetFloat("Speed", 1);
        // Stop at 6 s ends the pan; in hard mode the player keeps walking one more second through
        // Dop.
        Invoke("Stop", 6);
        if (!hard)
        {
            // The fade out starts at 10 s and lasts about 1 s, so the screen is covered before the
            // credits at 13 s.
            Invoke("Vpered", 10);
            Invoke("Sranina", 13);
        }
        else
        {
            Invoke("Lever", 8);
        }
        Localization.ReadData();
    }

    void Lever()
    {
        anim.SetFloat("special", 1.6f);
        CustomAudio.PlayClipAt(snd, rb.gameObject.transform.position);
        Invoke("animstop", 0.3f);
    }

    void animstop()
    {
        lever1.enabled = false;
        lever2.enabled = true;
        anim.SetFloat("special", 0);
        // The cell and girl sink at 1 unit/s for the 4.9 s before cellstop halts them, about 4.9
        // units.
        cell.velocity = new Vector2(0, -1);
        girl.velocity = new Vector2(0, -1);
        Invoke("cellstop", 4.9f);
    }

    void animstop2()
    {
        girl.GetComponent<Animator>().SetBool("ruka", false);
        chest.SetBool("death", true);
        Invoke("gex2", 0.35f);
    }
    void gex2()
    {
        girl.gameObject.GetComponent<SpriteRenderer>().flipX = false;
        girl.GetComponent<Rigidbody2D>().velocity = new Vector2(-4.3f, 0);
        girl.GetComponent<Animator>().SetFloat("Speed", 1);
    }

    void Rashod()
    {
        girl.gameObject.GetComponent<SpriteRenderer>().flipX = false;
        anim.SetFloat("Speed",1);
        girl.gameObject.GetComponent<Animator>().SetBool("move", true);
        rb.velocity = new Vector2(0.6f, 0);
        girl.velocity = new Vector2(-0.6f, 0);
        Invoke("Vpered", 2);
        Invoke("Nazad", 4);
        Invoke("Lesok", 5);
    }

    void coinuha()
    {
        GameObject newCoin = Instantiate(coin, coinspawner.transform.position, Quaternion.identity);
        newCoin.GetComponent<Rigidbody2D>().velocity = new Vector2(-1.3f, 8);
        newCoin.GetComponent<Coin>().zaebumba = true;
    }

    void cellstop()
    {
        cell1.enabled = false;
        cell2.enabled = true;
        cell.velocity = Vector2.zero;
        girl.velocity = Vector2.zero;
        rb.velocity = new Vector2(0.8f, 0);
        anim.SetFloat("Speed", 1);
        Invoke("DialUp", 1);
    }

    void DialUp()
    {
        anim.SetFloat("Speed", 0);
        rb.velocity = Vector2.zero;
        dial2.active = true;
        dial2.SetCoord(rb.gameObject);
        // dial2 advances itself after 3.5 s, and Phrasa advances it again at 5 s.
        dial2.Invoke("NextPhrase", 3.5f);
        Invoke("Phrasa", 5);
        // The long shake started here is cut short by Lesok, which sets the duration to 0.01 and
        // clears fix.
        Invoke("Quake", 4);
        Invoke("konec", 7.5f);
    }
    void Quake()
    {
        cameraShake.fix = true;
        cameraShake.shakeDuration = 22;
    }
    void Phrasa()
    {
        dial2.NextPhrase();
    }

    void konec()
    {
        dial2.active = false;
        rb.velocity = Vector2.zero;
        anim.SetFloat("Speed", 0);
        // Nazad turns the pair left at 0.3 s, Vpered fades out from 2.5 s, and Lesok teleports
        // them and fades back in at 5.5 s while the screen is dark.
        Invoke("Lesok", 5.5f);
        Invoke("Nazad", 0.3f);
        Invoke("Vpered", 2.5f);
        if (chpok)
        {
            Invoke("Pillage", 1.4f);
        }
    }

    void Pillage()
    {
        girl.GetComponent<Rigidbody2D>().velocity = new Vector2(1.2f, 0);
        girl.GetComponent<Animator>().SetFloat("Speed", 1);
        Invoke("Krazha", 1);
        // Scheduled with zero delay rather than called directly.
        Invoke("Porovort", 0);
    }

    void Porovort()
    {
        girl.gameObject.GetComponent<SpriteRenderer>().flipX = true;
    }

    void Krazha()
    {
        CustomAudio.PlayClipAt(sn2d, transform.position);
        girl.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
        girl.GetComponent<Animator>().SetFloat("Speed", 0);
        girl.GetComponent<Animator>().SetBool("ruka", true);
        Invoke("animstop2", 0.1f);
    }

    void Lesok()
    {
        rb.velocity = new Vector2(-2.05f, 0);
        girl.velocity = new Vector2(-2.05f, 0);
        cameraShake.shakeDuration = 0.01f;
        cameraShake.fix = false;
        Fade(-1);
        // The player, the girl and this camera are moved to the next location while the screen is
        // still covered.
        rb.gameObject.transform.position = new Vector3(65.43f, -5.10f, 0);
        girl.gameObject.transform.position = new Vector3(65.92f, -5.08f, 0);
        transform.position = new Vector3(58.27f, -1.77f, -10);
        Invoke("PoehalaNazad", 1);
    }

    void PoehalaNazad()
    {
        panStopped = false;
        // panSpeed still holds its starting 0.03 here, so the pan becomes leftward at 1.8 units/s,
        // alongside the pair walking at -2.05.
        panSpeed = panSpeed * -1;
        Invoke("Stop22", 5.9f);
    }

    void Stop22()
    {
        panStopped = true;
        rb.velocity = new Vector2(0, 0);
        girl.velocity= new Vector2(0, 0);
        anim.SetFloat("Speed", 0);
        girl.gameObject.GetComponent<Animator>().SetBool("move", false);
        Invoke("Govor", 1);
    }
    void Stop23()
    {
        panStopped = true;
        rb.velocity = new Vector2(0, 0);
        girl.velocity = new Vector2(0, 0);
        anim.SetFloat("Speed", 0);
        girl.gameObject.GetComponent<Animator>().SetBool("move", false);
        Invoke("Govor22", 1);
    }

    void Govor()
    {
        dial.active = true;
        dial.SetCoord(dial.gameObject);
        dial.Invoke("NextPhrase", 4);
        Invoke("KonecBlizok", 7.5f);
    }
    void Govor22()
    {
        dial3.active = true;
        dial3.SetCoord(dial3.gameObject);
        dial3.Invoke("NextPhrase", 3);
        if (!chpok)
        {
            Invoke("poncho", 3);
        }
        if (!chpok)
        {
            Invoke("KonecBlizok2", 7.5f);
        }
        else
        {
            Invoke("Alt1", 8);
        }
    }
    
    void poncho()
    {
        // Alt1 switches dial3.mod between 788 and 700 at 0, 3 and 8.5 s.
        dial3.mod = 788;
    }
    void poncho2()
    {
        dial3.mod = 700;
    }
    void Alt1()//meshok
    {
        rb.gameObject.GetComponent<SpriteRenderer>().flipX = false;
        Invoke("poncho", 0);
        Invoke("poncho2", 3);
        Invoke("poncho", 8.5f);
        // The first phrase shows now, pog and pog2 show the next ones at 3 and 8.5 s, and
        // KonecBlizok2 closes the dialogue at 14.5 s.
        dial3.NextPhrase();
        Invoke("Meshok", 2.5f);
        Invoke("pog", 3);
        Invoke("pog2", 8.5f);
        Invoke("KonecBlizok2", 14.5f);
    }

    void pog()
    {
        dial3.NextPhrase();
    }
    void pog2()
    {
        dial3.NextPhrase();
    }

    void Meshok()
    {
        girl.GetComponent<Animator>().SetBool("ruka", true);
        meshok.GetComponent<SpriteRenderer>().enabled = true;
        // GetComponentInChildren also searches meshok itself, not only its children.
        meshok.GetComponentInChildren<Light>().enabled = true;
        Invoke("minusMeshok", 3.5f);
    }

    void minusMeshok()
    {
        girl.GetComponent<Animator>().SetBool("ruka", false);
        meshok.GetComponent<SpriteRenderer>().enabled = false;
        meshok.GetComponentInChildren<Light>().enabled = false;
    }

    void KonecBlizok()
    {
        dial.active = false;
        rb.velocity = new Vector2(-2f, 0);
        girl.velocity = new Vector2(-2f, 0);
        anim.SetFloat("Speed", 1);
        girl.gameObject.GetComponent<Animator>().SetBool("move", true);
        Invoke("Vpered2", 2.5f);
        Invoke("Nadpis", 4.5f);
        Invoke("Derevnya", 8.5f);
    }

    void Nadpis()
    {
        tast.text = (Resources.Load("Localization/" + Localization.language + "/end") as TextAsset).text;
    }
    void KonecBlizok2()
    {
        if (chpok)
        {
            rb.gameObject.GetComponent<SpriteRenderer>().flipX = true;
        }
        dial3.active = false;
        // Uses the same special value as Lever; RukaStop clears it 0.34 s later.
        anim.SetFloat("special",1.6f);
        Invoke("DoorOpen", 0.2f);
        Invoke("RukaStop", 0.34f);
        Invoke("Zahod1", 1.5f);
    }

    void DoorOpen()
    {
        CustomAudio.PlayClipAt(doorOpen, rb.transform.position);
        door.GetComponent<SpriteRenderer>().enabled = false;
    }

    void RukaStop()
    {
        anim.SetFloat("special", 0);
    }

    void Zahod1()
    {
        anim.SetFloat("Speed", 1);
        rb.velocity = new Vector2(-0.2f, 0);
        Invoke("Zahod2", 0.6f);
    }
    void Zahod2()
    {
        girl.gameObject.GetComponent<Animator>().SetBool("move", true);
        rb.GetComponent<SpriteRenderer>().enabled = false;
        girl.velocity = new Vector2(-0.9f, 0.3f);
        Invoke("Zahod3", 0.6f);
    }

    void Zahod3()
    {
        girl.GetComponent<SpriteRenderer>().enabled = false;
        Invoke("CloseDoor", 2);
    }

    void CloseDoor()
    {
        CustomAudio.PlayClipAt(doorClose, rb.transform.position);
        door.GetComponent<SpriteRenderer>().enabled = true;
        Invoke("Potemnenie", 2f);
    }

    void Potemnenie()
    {
        // Twenty Dark calls 0.1 s apart take brightness from 0.3 to 0.1 over 1.9 s.
        for (int f = 0; f < 20; f++)
        {
            Invoke("Dark", f * 0.1f);
        }
        Invoke("WindowsUp", 3.3f);
        Invoke("Endik", 5.3f);
    }

    void Endik()
    {
        // After zorg appears, the screen fades out at 6 s and the credits start at 9.5 s.
        Instantiate(zorg, new Vector3(104.12f, -0.38f, 0), Quaternion.identity);
        Invoke("Vpered", 6);
        Invoke("Sranina", 9.5f);
    }

    void Dark()
    {
        brightness = brightness - 0.01f;
        RenderSettings.ambientLight = new Color(brightness, brightness, brightness, 1);
        skies.color = new Color(brightness, brightness, brightness, 1);
        // Stars fade in as ambient light drops: alpha is 1 - 0.29 * 3.3 = 0.043 on the first call
        // and 0.67 at brightness = 0.1.
        stars1.color = new Color(1, 1, 1, 1-brightness*3.3f);
        stars2.color = new Color(1, 1, 1, 1 - brightness * 3.3f);
        stars3.color = new Color(1, 1, 1, 1 - brightness * 3.3f);
    }

    void WindowsUp()
    {
        windows.GetComponent<SpriteRenderer>().enabled = true;
    }

    void PoehalaNazad2()
    {
        panStopped = false;
        // Set outright rather than negated, so the pan is leftward whatever sign panSpeed held before.
        panSpeed = -0.03f;
        // CamStop zeroes panSpeed at 4.5 s but leaves panStopped false; Update keeps translating
        // by zero until Stop23 sets panStopped at 8.25 s.
        Invoke("CamStop", 4.5f);
        Invoke("Stop23", 8.25f);
    }

    void CamStop()
    {
        panSpeed = 0;
    }

    void Derevnya()
    {
        tast.text = string.Empty;
        // Ambient light returns to 0.3, the level before Dark ran.
        RenderSettings.ambientLight = new Color(0.3f, 0.3f, 0.3f, 1f);
        Fade(-1);
        rb.gameObject.transform.position = new Vector3(118f, -6.03f, 0);
        girl.gameObject.transform.position = new Vector3(118.5f, -6.26f, 0);
        rb.velocity = new Vector2(-2.0f, 0);
        girl.velocity = new Vector2(-2.0f, 0);
        girl.gameObject.GetComponent<Animator>().SetBool("move", true);
        anim.SetFloat("Speed", 1);
        girl.GetComponent<SpriteRenderer>().sortingOrder = 6;
        transform.position = new Vector3(111.07f, -2.55f, -10f);
        Invoke("PoehalaNazad2", 1);
    }

    void Nazad()
    {
        rb.gameObject.GetComponent<SpriteRenderer>().flipX = true;
        rb.velocity = new Vector2(-3.05f, 0);
        girl.velocity = new Vector2(-3.05f, 0);
        anim.SetFloat("Speed", 1);
        girl.gameObject.GetComponent<Animator>().SetBool("move", true);
    }

    void Stop()
    {
        panStopped = true;
        if (!hard)
        {
            rb.velocity = Vector2.zero;
            anim.SetFloat("Speed", 0);
        }
        else
        {
            Invoke("Dop", 1);
        }
    }

    void Dop()
    {
        anim.SetFloat("Speed", 0);
        rb.velocity = Vector2.zero;  
    }

    void Update()
    {
        if (!panStopped)
        {
            // At 60 fps this moves 0.03 × 60 × (1/60) = 0.03 units per frame; at 30 fps it moves
            // 0.06, giving the same 1.8 units/s.
            transform.Translate(new Vector3(panSpeed * 60f * Time.deltaTime, 0, 0));
        }
        timef = timef + Time.deltaTime;
        if (titleGo)
        {
            titleText.transform.position += new Vector3(0, Time.deltaTime / 1.5f, 0);
        }
        // Either the key at index 7 of CustomInput.keys or any nonzero Menu axis triggers the
        // skip.
        if ( Input.GetKey(CustomInput.keys[7]) || Input.GetAxisRaw("Menu") != 0)
        {
            if (!skipPressed)
            {
                skipPressed = true;
                Invoke("TheEnd",1.5f);
                // The fade out takes about 1 s, so the menu loads at 1.5 s after the screen is
                // covered; other pending Invokes keep running until then.
                Vpered();
            }
        }
    }


    /// <summary>
    /// dir 1 fades out and -1 fades in. Calling Fade again before the last one ends leaves the
    /// steps already queued with the new fadeDir, because each Fade2 reads fadeDir when it runs.
    /// </summary>
    public void Fade(int dir)
    {
        fadeDir = dir;
        // Step r is scheduled at r × 0.01 s, so the whole fade spans about 1 s.
        for (int r = 0; r < 100; r++)
        {
            Invoke("Fade2", r * 0.01f);
        }
    }

    void Fade2()
    {
        fading.maskValue = fading.maskValue + (fadeDir * 0.01f);
    }

    void Vpered()
    {
        Fade(1);
    }

    void Vpered2()
    {
        anim.SetFloat("Speed", 0);
        Invoke("Vpered", 0.8f);
        rb.velocity = Vector2.zero;
        girl.velocity = Vector2.zero;
        girl.gameObject.GetComponent<Animator>().SetBool("move", false);
        anim.SetFloat("Speed", 0);
    }

    void Sranina()
    {
        CreditsMusic(true);
        Fade(-1);
        // Moves the main camera to the credits area; panStopped is still set here, so Update does not
        // pan it again.
        Camera.main.transform.position = new Vector3(-26.29f, -0.71f, -10f);
        titleGo = true;
        // The menu loads after 60 s of credits unless the skip input has already loaded it.
        Invoke("TheEnd", 60);
    }

    void TheEnd()
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene("menu");
    }

    void CreditsMusic(bool play)
    {
        if (play)
        {
            // Keeps the scene's clip so that CreditsMusic(false) can restore it.
            currentMusic = Camera.main.GetComponent<AudioSource>().clip;

            // Credits music is loaded from Resources/new_sounds/credits and replaces the main
            // camera's clip.
            Camera.main.GetComponent<AudioSource>().clip = Resources.Load("new_sounds/credits") as AudioClip;
            Camera.main.GetComponent<AudioSource>().Play();
        }
        else
        {
            Camera.main.GetComponent<AudioSource>().clip = currentMusic;
            Camera.main.GetComponent<AudioSource>().Play();
        }
    }
}
