/*
 * Runs a two-sided dialogue that is typed out one character at a time when the player walks into
 * this object's trigger. Start loads the lines and may remove the object if its saved flag is
 * already set. OnTriggerEnter2D freezes the player and calls SetCoord, which places the text box
 * over whoever speaks and schedules AddChar for each character. Update stops the talk animations
 * once a line is fully typed. On input it either moves to the next line or, after the last one,
 * gives control back to the player and disables itself. playerSpeech and text are both indexed by
 * current.
 */
using UnityEngine;


public class Dialogue : MonoBehaviour
{
    private GameObject player;

    public GUISkin skin;
    private string phrase = string.Empty;
    private int current = 0;
    public bool[] playerSpeech;
    public string textFileName;

    public string[] text;
    public bool active;

    float x;
    float y;
    int curChar;

    Animator anim;
    Animator playerAnim;


    bool buttonCd;
    public float mod;
    public string test;
    public string condition = "unlocked3";
    public GameObject speeker;
    public float yager = 200;
    void Start()
    {
        if (!speeker)
        {
            speeker = this.gameObject;
        }

        // An empty condition skips the saved-flag lookup; a stored value of 1 under that key means
        // this dialogue already ran, so the object is removed.
        if (condition != string.Empty && PlayerPrefs.GetInt(condition) == 1)
        {
            Destroy(gameObject);
        }
        player = GameObject.Find("player");
        anim = speeker.GetComponent<Animator>();
        playerAnim = player.GetComponent<Animator>();
        text = new string[playerSpeech.Length];
        text = Localization.GetTextData(textFileName);
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        // The enabled check stops a finished dialogue, which disables this component, from
        // starting again when the player re-enters the trigger.
        if (collision.gameObject.tag == "player" && collision.gameObject.GetComponent<HitPoints>() && enabled)
        {
            active = true;
            collision.gameObject.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
            collision.gameObject.GetComponent<PlatformerController>().enabled = false;
            collision.gameObject.GetComponent<Consumables>().enabled = false;
            collision.gameObject.GetComponent<MeleeAttack>().enabled = false;
            collision.GetComponent<Animator>().SetFloat("Speed", 0);
            collision.GetComponent<Animator>().SetFloat("vSpeed", 0);

            if (!playerSpeech[current])
            {
                SetCoord(speeker);
            }
            else
            {
                SetCoord(player);
            }
        }
    }

    void ResetCd()
    {
        buttonCd = false;
    }

    void Update()
    {
        
        if (active)
        {
            // Runs every frame while active, so the talk animations stop as soon as AddChar has
            // typed the whole current line.
            if (phrase.Length >= text[current].Length)
            {
                if (anim != null)
                {
                    anim.SetBool("talk", false);
                }

                playerAnim.SetBool("talk", false);
            }
        }
        if (condition != string.Empty)
        {
            if (active)
            {
                // anyKeyDown is not gated by buttonCd, while a held Jump axis advances at most
                // once per 0.2 s, because only ResetCd clears the flag.
                if (Input.anyKeyDown || (Input.GetAxis("Jump") != 0 && buttonCd == false))
                {
                    // Cancelling first drops any pending AddChar calls, so a line skipped
                    // mid-typing stops before the next one is scheduled.
                    CancelInvoke();
                    buttonCd = true;
                    Invoke("ResetCd", 0.2f);

                    // current + 1 equal to playerSpeech.Length means the last line is showing;
                    // with three entries this holds at current 2.
                    if (current + 1 == playerSpeech.Length)
                    {
                        if (condition == "unlocked3")
                        {
                            PlayerPrefs.SetInt("consAv7", 1);
                            PlayerPrefs.SetInt("cons", 7);
                            player.GetComponent<Consumables>().amount = 1;
                            player.GetComponent<Interface>().consNum = 7;

                        }
                        if (anim != null)
                        {
                            anim.SetBool("talk", false);
                        }

                        playerAnim.SetBool("talk", false);
                        active = false;
                        player.gameObject.GetComponent<PlatformerController>().enabled = true;
                        player.gameObject.GetComponent<Consumables>().enabled = true;
                        player.gameObject.GetComponent<MeleeAttack>().enabled = true;
                        // Disabling the component stops Update and, through the trigger's enabled
                        // check, blocks a replay.
                        enabled = false;

                        if(condition == "dial_start")
                        {
                            PlayerPrefs.SetInt(condition, 1);
                        }
                    }
                    else
                    {

                        curChar = 0;
                        phrase = string.Empty;
                        current++;
                        if (!playerSpeech[current])
                        {
                            SetCoord(speeker);
                        }
                        else
                        {
                            SetCoord(player);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Advances without Update's input or last-line checks, so a caller must ensure playerSpeech
    /// has an entry after current.
    /// </summary>
    public void NextPhrase()
    {
        CancelInvoke();
        curChar = 0;
        phrase = string.Empty;
        current++;
        if (!playerSpeech[current])
        {
            SetCoord(speeker);
        }
        else
        {
            SetCoord(player);
        }
    }

    void AddChar() //Adding char in string one by one
    {
        phrase += text[current][curChar];
        curChar++;
    }

    void OnGUI() //Show GUI
    {
        if (active)
        {
            // The box is drawn 80 pixels above the stored y, shifted by mod, 200 wide and yager
            // tall, using the skin's custom style at index 8.
            GUI.Box(new Rect(x, y - 80 + mod ,200, yager), phrase, skin.customStyles[8]);
        }
    }

    public void SetCoord(GameObject target) //Show GUI around target gameobject
    {
        if (!playerSpeech[current] && anim != null)
        {
            anim.SetBool("talk", true);
        }
        else if (playerSpeech[current])
        {
            playerAnim.SetBool("talk", true);
        }

        x = Camera.main.WorldToScreenPoint(target.transform.position).x - 10; //X and Y location of text box
        y = Camera.main.WorldToScreenPoint(target.transform.position).y;

        // Character a is typed 0.06·a seconds after this call, so a 5-character line finishes at
        // 0.24 s.
        for (int a = 0; a < text[current].Length; a++) //Invoking each char
        {
            Invoke("AddChar", 0.06f * a);
        }
    }
}
