/*
 * Tracks health for the player and for objects flagged ai, and sends every hit through TakeDamage.
 * A hit passes the shield and invulnerability gates first, then the weapon-type check, pickups and
 * debris, the hurt sound and finally death handling. Start must run before any hit: it loads
 * player bonuses and mutator settings from PlayerPrefs, sets currentHP from the adjusted maxHP and
 * fixes the scale used for death sprites. Invulnerability is a flag that a timed InvulRefresh
 * clears, while Blink flickers sprite colors on its own timer counted by k. A player death goes
 * through the camera reload; an ai death either destroys the object at once or goes through
 * DelayedDestroy, which can revive it, rain coins or pulse its scale before removal.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System;

// Simple health system for the player and enemies
public class HitPoints : MonoBehaviour {
    
    /// <summary>
    /// False selects the player path: PlayerPrefs health bonuses, the shield effect, respawn on
    /// death and the invulTime window. True gives a fixed 0.2 s window and removal on death.
    /// </summary>
    public bool ai;

    [Header("Misc")]
    public float k=9;
    public float maxHP;
    /// <summary>
    /// Any nonzero value enables the saved-count lookup in Start, where values above 10 add to the
    /// player's coins and smaller ones add to gem. In the -2 death mode it is also the number of
    /// CoinRain calls.
    /// </summary>
    public int treas=12;
    public AudioClip hurtSound;
    Animator anim;
    /// <summary>
    /// Seconds the player stays invulnerable after an accepted hit; ai objects use a fixed 0.2
    /// instead.
    /// </summary>
    private float invulTime=0.5f;
    public string teg;
    [Tooltip("0 - любое, 1 - кирка, 2 - топор, 3 - нож, 4 - лопата")]
    public int damageType;
    public bool animHp;
    [Header("Death")]
    public GameObject deathAnim;
    [Tooltip("Объект, в котором будет создаваться спрайт смерти, если для него нужно особое располо")]
    public GameObject effector;
    /// <summary>
    /// Number of deathAnim clones thrown on each hit that passes the gates; at 0 the object blinks
    /// instead. TakeDamage triples it on a killing blow.
    /// </summary>
    public int objectsAfterDamage;
    [Header("Custom Death Animation")]
    public float customDeathTime;
    /// <summary>
    /// Behaviour that DelayedDestroy disables, with its pending Invokes cancelled, and that Revive
    /// enables again.
    /// </summary>
    public MonoBehaviour script;
    public bool push;
    [Header("Treasure")]
    public int coinsAfterDeath;
    [Header("Idling")]
    public int idling;
    /// <summary>
    /// Horizontal factor for ToucanHop; its sign flips after each hop.
    /// </summary>
    public int toucanJump;
    Vector3 baseScale;
    public int id;
    public float currentHP;
    /// <summary>
    /// Totals kept on the object named player; during Start, every HitPoints with treas set adds
    /// its saved collected count to one of them.
    /// </summary>
    public int coins;
    public int gem;
    public int LayerId;
    /// <summary>
    /// Set by an accepted hit and cleared by InvulRefresh; while it is true, TakeDamage ignores
    /// hits entirely.
    /// </summary>
    public bool invul;
    /// <summary>
    /// Equals bossScale when that is set, otherwise the object's x scale at Start; death sprites
    /// are scaled by half of it.
    /// </summary>
    float scaleFactor;
    public float kMax=9;
    private Rigidbody2D rb;
    private Transform deathSpawn;
    public bool blinkChild;
    /// <summary>
    /// Renderers that Blink recolors in place of the object's own SpriteRenderer when blinkChild is
    /// true.
    /// </summary>
    public SpriteRenderer[] zus;
    public string vada;
    Color normalColor;
    /// <summary>
    /// The normal color at half alpha, or a fixed green-tinted color under mutator 2.
    /// </summary>
    Color invulCol;
    /// <summary>
    /// Takes one point off every incoming hit before any other check.
    /// </summary>
    public bool armor;
    public int coinHeal;
    public GameObject healEffect;
    public string achiev;
    /// <summary>
    /// Start sets this for a PlatformerController on a level whose lvlName contains hard; Heal then
    /// checks the heal achievement.
    /// </summary>
    bool onHardLevel;
    public bool aiNoSound;
    private GameObject shieldImpact;
    public float bossScale;
    /// <summary>
    /// Chooses the extra step after an immediate death: stone, net, or any other nonempty text for
    /// the FinalBoss cleanup.
    /// </summary>
    public string methodOnDeath;
    private int ndx;
    /// <summary>
    /// Count saved under the level name plus this object's name; CoinRain fades that many coins and
    /// counts it down.
    /// </summary>
    private int collected;


    void OnEnable() {
    }

    void Start() {

        // Setup for the player only; ai objects skip the shield effect, the mutator 4 coinHeal and
        // the hard-level flag.
        if (!ai)
        {
            shieldImpact = Resources.Load<GameObject>("effects/shield_blink");
            if (PlayerPrefs.GetInt("mutator")==4)
            {
                coinHeal = 1;
            }
            // Needs an object named pointer with a GameLogic in the scene; without one the lookup
            // throws.
            if (GetComponent<PlatformerController>() && GameObject.Find("pointer").GetComponent<GameLogic>().lvlName.Contains("hard"))
            {
                onHardLevel = true;
            }
        }

        
        // Blink restores the color captured here. Objects without a SpriteRenderer fall back to
        // opaque white.
        if (GetComponent<SpriteRenderer>())
        {
            normalColor = GetComponent<SpriteRenderer>().color;
        }
        else
        {
            normalColor = new Color(1, 1, 1, 1);
        }
        invulCol = new Color(normalColor.r, normalColor.g, normalColor.b, 0.5f);
        // Mutator 2 gives the player, but not minecart2 or RiverControl objects, a green flicker;
        // kMax becomes 0.5 * 20 - 1 = 9 blink steps.
        if (PlayerPrefs.GetInt("mutator")==2)
        {
            if ((!ai)&&!GetComponent<minecart2>()&!GetComponent<RiverControl>())
            {
                kMax = invulTime*20-1;
                invulCol = new Color(0.42f, 1, 0.67f, 0.5f);
            }
        }
  
        if (GetComponent<AudioSource>()) {
            GetComponent<AudioSource> ().minDistance = CustomAudio.min;
            GetComponent<AudioSource> ().maxDistance = CustomAudio.max;
        }
        if (animHp) {
            anim = GetComponent<Animator> ();
        }
        deathSpawn = transform;
        if (effector)
        {
            deathSpawn = effector.transform;
        }

        // Random hit id; each TakeDamage call adds the attackerId to it.
        id = UnityEngine.Random.Range(0, 1000000);
        // Each saved bonus adds one point, but only for the player and not for an object named
        // plot or one with minecart2.
        if (!ai & name != "plot"&&!GetComponent<minecart2>())
        {
            if (PlayerPrefs.GetInt("bonusHp1") == 1)
            {
                maxHP += 1;
            }
            if (PlayerPrefs.GetInt("bonusHp2") == 1)
            {
                maxHP += 1;
            }
        }
        // This runs after the bonuses, so mutator 1 overrides them. With maxHP 3, both bonuses and
        // item 1, the total is 7, but mutator 1 sets it to 2; mutator 4 skips both steps.
        if (!ai & name != "plot" && !GetComponent<minecart2>())
        {
            if (PlayerPrefs.GetInt("mutator") != 4)
            {
                if (PlayerPrefs.GetInt("item")==1)
                {
                    maxHP += 2;
                }

                if (PlayerPrefs.GetInt("mutator")==1)
                {
                    maxHP = 2;
                }
            }
        }

        // ChangeState starts at once and repeats every 3 s for the player and every 0.9 s for ai
        // objects.
        if (idling!=0)
        {
            if (!ai)
            {
                InvokeRepeating("ChangeState", 0, 3);
            }
            else
            {
                InvokeRepeating("ChangeState", 0, 0.9f);
            }

        }
        if (bossScale!=0)
        {
            scaleFactor = bossScale;
        }
        else
        {
            scaleFactor = transform.localScale.x;
        }
        rb = GetComponent<Rigidbody2D>();
        // currentHP is set only after every maxHP change above, so it starts full at the adjusted
        // value; k likewise picks up the mutator 2 kMax.
        currentHP = maxHP;
        k = kMax;
        // Needs an object named player with HitPoints; each object adds its saved count once,
        // during its own Start.
        if (treas!=0)
        {
            collected = PlayerPrefs.GetInt(GameData.levelName + name);
            if (treas>10)
            {
                GameObject.Find("player").GetComponent<HitPoints>().coins += collected;
            }
            else
            {
                GameObject.Find("player").GetComponent<HitPoints>().gem += collected;
            }
        }
    }

   
    /// <summary>
    /// Spawns the shield spark in front of the facing side, or behind it when back is true, with a
    /// small random jitter. It always returns false, which makes the caller's block flag turn the
    /// hit away.
    /// </summary>
    bool Block(bool back) {
        // do something nice for the swords hitting the sheild     
        if(!back)
            Instantiate(shieldImpact, transform.position + new Vector3(0.4f * Mathf.Sign(transform.localScale.x)+UnityEngine.Random.Range(-0.1f,0.1f), 0.45f+ UnityEngine.Random.Range(-0.1f, 0.1f), 0), Quaternion.identity);
        else
            Instantiate(shieldImpact, transform.position + new Vector3(-0.25f * Mathf.Sign(transform.localScale.x) + UnityEngine.Random.Range(-0.1f, 0.1f), 0.45f + UnityEngine.Random.Range(-0.1f, 0.1f),0), Quaternion.identity);

        return false;
    }



   
    /// <summary>
    /// Applies one hit. attackType is matched against damageType, and values 12 and 4 have special
    /// handling below. direction is the attacker's side, used for shield facing. The shield check
    /// comes before the invulnerability check, so a blocked hit grants no invulnerable window.
    /// </summary>
    public void TakeDamage (float damage,float attackType,int attackerId, float direction=0,  string type="")
        {
         
        
        id += attackerId;
        // Armor makes 1-damage hits harmless: damage becomes 0 and then fails the check below.
        if (armor)
        {
            damage -= 1;
        }
        bool block = true;
        // With blocking allowed and special at 7, a hit is caught when direction and the x scale
        // have opposite signs; otherwise a hit is caught when they share a sign. This needs an
        // Animator whenever Consumables allows blocking.
        if (GetComponent<Consumables>() && GetComponent<Consumables>().allowBlock)
        {
            if (GetComponent<Animator>().GetFloat("special") == 7)
            {
                if (direction > 0 && transform.localScale.x < 0 || direction < 0 && transform.localScale.x > 0)
                {
                    block = Block(false);
                }
               
            }
            else
            {
                if (direction < 0 && transform.localScale.x < 0 || direction > 0 && transform.localScale.x > 0)
                {
                    block = Block(true);
                }
                
            }


        }

        // Zero damage, an open invulnerable window or a shielded hit skips everything below,
        // including debris and death.
        if (damage != 0 && !invul && block)
        {

            // With GameData.block set, a player hit only opens 0.5 s of invulnerability and calls
            // ForceShield on Consumables, with no loss of health.
            if (!ai && GameData.block)
            {
                invul = true;
                Invoke("InvulRefresh", 0.5f);
                GetComponent<Consumables>().ForceShield();
                return;
            }
            
                // The window opens before the type check, so even a hit of the wrong weapon type
                // makes the object briefly invulnerable.
                if (!ai)
                {
                    invul = true;
                    Invoke("InvulRefresh", invulTime);
                }
                else
                {
                    invul = true;
                Invoke("InvulRefresh", 0.2f);
                }

         
            

            // Health drops only when the weapon type matches, or for type 0 and attackType 4. The
            // attackType != 54 part always holds once attackType is 4.
            if (damageType == 0||damageType==attackType || (attackType== 4&&attackType!=54))
            {
                // Spawns one damageEffect pickup per point of damage, capped at the health left: 3
                // damage against 2 HP spawns 2. When Effector reports them collected, each pickup
                // is told to Fade.
                if (GetComponent<Effector>()&& GetComponent<Effector>().damageEffect!=null) {
                    int pickupCount = (int)damage;
                    if (damage > currentHP)
                        pickupCount = (int)currentHP;
                    for (int i = 0; i<pickupCount; i++)
                    {
                        GameObject pickup = Instantiate(GetComponent<Effector>().damageEffect, transform.position, Quaternion.identity);

                            if (pickup.GetComponent<Coin>()) pickup.GetComponent<Coin>().parentName = name;
                        pickup.GetComponent<Rigidbody2D>().velocity = new Vector2(UnityEngine.Random.Range(-1.5f, 1.5f), UnityEngine.Random.Range(4f, 6f));
                        if (GetComponent<Effector>().CheckCollected())
                        {
                            pickup.GetComponent<Coin>().Fade();
                        }
                    }

                }
                currentHP -= damage;
                if (!ai) {AchievChecking.hip =1;}
                if (push) {rb.AddForce(new Vector2(17.0f, 0f));}
                
                // Objects that survive and have no debris blink; objects with debris only throw
                // pieces.
                if (currentHP>0 && objectsAfterDamage == 0)
                {
                    RpcBlinking();
                }
            }

            
            // Debris spawns for any hit that got past the gates, even when the type check left
            // health unchanged.
            if (objectsAfterDamage != 0)
            {
                if (currentHP <= 0)
                {
                    // A killing blow sheds three times the debris. The field itself is changed;
                    // Revive divides it back for objects that come back to life.
                    objectsAfterDamage *= 3;
                }
                for (int i=0; i<objectsAfterDamage; i++)
                {
                    GameObject clone = Instantiate(deathAnim, deathSpawn.position, Quaternion.identity);
                    float maxLaunchSpeed = 10.0f;
                    // Floating debris gets an upward speed of at most 2 instead of 10. The
                    // horizontal Random.Range takes ints, so its x speed is -2, -1, 0 or 1.
                    if (deathAnim.GetComponent<Rigidbody2D>().gravityScale < 0.1f)
                    {
                        maxLaunchSpeed = 2.0f;
                    }
                    clone.GetComponent<Rigidbody2D>().velocity = new Vector2(UnityEngine.Random.Range(-2, 2), UnityEngine.Random.Range(0.0f, maxLaunchSpeed));
                }
            }
            // attackType 12 is the hit from a "stone" death chain, and it plays no hurt sound.
            if (hurtSound != null&&attackType!=12)
                CustomAudio.PlayClipAt (hurtSound, transform.position, 1.0f);

            // currentHP can fall below zero, and anything at or under 0 counts as dead.
            if (currentHP <= 0) {

                    

                    if (!ai)
                    {
                    
                        // The player's death sprite copies the player's scale and material,
                        // skipping the scale for RiverControl, and is then scaled by scaleFactor /
                        // 2. With x scale 2 the copied scale stays as it is.
                        if ((deathAnim != null) && (customDeathTime==0))
                        {


                            GameObject deathSprite = Instantiate(deathAnim, deathSpawn.position, Quaternion.identity);
                            if ((!ai))
                            {
                                if (!GetComponent<RiverControl>())
                                {
                                    deathSprite.transform.localScale = transform.localScale;
                                }
                                if (GetComponent<SpriteRenderer>())
                                {
                                    deathSprite.GetComponent<SpriteRenderer>().material = GetComponent<SpriteRenderer>().material;
                                }
                            }
                            if (!GetComponent<RiverControl>())
                            {
                                deathSprite.transform.localScale *= scaleFactor / 2;
                            }

                        }
                        // Health is refilled before RpcRespawn counts the death and asks the
                        // camera to reload.
                        currentHP = maxHP;
                        RpcRespawn();
                    }
                    else
                    {
                    // Setting coinsAfterDeath replaces the achievement and death-sprite branch
                    // entirely; each coin is a deathAnim clone thrown upward.
                    if (coinsAfterDeath != 0)
                    {
                        for (int i=0; i<coinsAfterDeath; i++)
                        {
                            GameObject coin = Instantiate(deathAnim, deathSpawn.position, Quaternion.identity);
                            coin.GetComponent<Rigidbody2D>().velocity = new Vector2(UnityEngine.Random.Range(-2, 2), UnityEngine.Random.Range(0, 10));
                        }
                    }
                    else
                    {
                        // Melee kills pass the object's name to BloodCheck; on success GameLogic
                        // gets the coin picture and Sbros is scheduled after 3 s.
                        if (type == "melee")
                        {
                            if (AchievChecking.BloodCheck(gameObject.name))
                            {
                                GameLogic gameLogic = GameObject.Find("pointer").GetComponent<GameLogic>();
                                gameLogic.pokaz = Resources.Load<Texture2D>("ach/achievCoin1");
                                gameLogic.Invoke("Sbros", 3);
                            }



                        }
                        // Each named achievement is stored in PlayerPrefs under its own name, so
                        // it unlocks only once; a repeat kill finds the key at 1 and skips it.
                        if (achiev == "achievWorm" && PlayerPrefs.GetInt("achievWorm") != 1)
                        {
                            GameLogic gameLogic = GameObject.Find("pointer").GetComponent<GameLogic>();
                            gameLogic.pokaz = Resources.Load<Texture2D>("ach/achievWorm");
                            Steam_Events.UnlockAchive("ACH_WORM");
                            PlayerPrefs.SetInt(achiev, 1);
                            gameLogic.Invoke("Sbros", 3);
                        }
                        if (achiev == "achievMan" && PlayerPrefs.GetInt("achievMan") != 1)
                        {
                            GameLogic gameLogic = GameObject.Find("pointer").GetComponent<GameLogic>();
                            gameLogic.pokaz = Resources.Load<Texture2D>("ach/achievMan");
                            Steam_Events.UnlockAchive("ACH_DOLL");
                            PlayerPrefs.SetInt(achiev, 1);
                            gameLogic.Invoke("Sbros", 3);
                        }
                        if (achiev == "achievSpider" && PlayerPrefs.GetInt("achievSpider") != 1)
                        {
                            GameLogic gameLogic = GameObject.Find("pointer").GetComponent<GameLogic>();
                            gameLogic.pokaz = Resources.Load<Texture2D>("ach/achievSpider");
                            Steam_Events.UnlockAchive("ACH_BOSSSPIDER");
                            PlayerPrefs.SetInt(achiev, 1);
                            gameLogic.Invoke("Sbros", 3);
                        }

                        // Raises achDest when a pointer object exists. With bossScale set, the
                        // death sprite takes the object's current scale times bossScale / 2;
                        // otherwise the prefab's scale is multiplied by the Start x scale / 2.
                        if ((deathAnim != null) && (customDeathTime == 0))
                        {
                        if (GameObject.Find("pointer")) {GameObject.Find("pointer").GetComponent<GameLogic>().achDest++;}
                            GameObject deathSprite = Instantiate(deathAnim, deathSpawn.position, Quaternion.identity);
                            
                            if (bossScale!=0)
                            {
                                Vector3 scale = transform.localScale;
                                scale *= scaleFactor / 2;
                                deathSprite.transform.localScale = scale;
                            }
                            else
                            {
                                deathSprite.transform.localScale *= scaleFactor / 2;
                            }
                        }
                    }


                    // Unity delays Destroy until the end of the frame, so the methodOnDeath steps
                    // below still run on this object.
                    if (customDeathTime == 0)
                    {
                        Destroy(gameObject);
                        if (methodOnDeath == "stone")
                        {
                            // Hits the object named "stone" for 200 with attackType 12, so it also dies,
                            // silently.
                            GameObject.Find("stone").GetComponent<HitPoints>().TakeDamage(200, 12, 1);
                        }
                        else
                        {

                            // net makes the SpiderNet on this object return speed; any other
                            // nonempty value stops the main camera's AudioSource and makes
                            // FinalBoss clean its minions.
                            if (methodOnDeath == "net")
                            {
                                GetComponent<SpiderNet>().ReturnSpeed();

                            }
                            else
                            {
                                if (methodOnDeath != string.Empty)
                                {
                                    Camera.main.GetComponent<AudioSource>().Stop();
                                    GetComponent<FinalBoss>().CleanMinions();
                                }


                            }
                        }
                    }
                    else
                    {
                        // Any nonzero customDeathTime hands the death over to DelayedDestroy.
                        DelayedDestroy();
                    }
                    }


            }

            }
        }
    

    /// <summary>
    /// Raises the saved deathcount, calls Reload on the main camera's PlayerCamera and removes this
    /// object.
    /// </summary>
    private void RpcRespawn()
    {

        PlayerPrefs.SetInt("deathcount",PlayerPrefs.GetInt("deathcount")+1);

        Camera.main.GetComponent<PlayerCamera>().Reload(false);

        Destroy(gameObject);
   
    }
    /// <summary>
    /// Plays the hurt sound for the player only, then starts the flicker.
    /// </summary>
    private void RpcBlinking()
    {
        if (!ai)
        {
            CustomAudio.PlayClipAt(hurtSound, transform.position, 1.0f);
        }
        Blink();
    }

    /// <summary>
    /// Scheduled by TakeDamage after 0.2 s, 0.5 s or invulTime; it ends the invulnerable window.
    /// </summary>
    public void InvulRefresh()
    {
        invul = false;
    }


    /// <summary>
    /// Flicker that reschedules itself: each call lowers k and, while k stays above 0, runs again
    /// after 0.05 s, using invulCol on even k and normalColor on odd k. With kMax 9 the first call
    /// shows k 8 in invulCol, the eighth shows k 1 in normalColor, and the ninth resets.
    /// </summary>
    private void Blink()
    {

        k--;
        if (k>0) { 
            Invoke("Blink", 0.05f);


           
            if (GetComponent<SpriteRenderer>() || blinkChild)
            {
                if (!blinkChild)
                { 
                    if (k % 2 == 0)
                    {
                        GetComponent<SpriteRenderer>().color = invulCol;
                    }
                    else
                    {
                        GetComponent<SpriteRenderer>().color = normalColor;
                    }
                }
                else
                {
                    foreach (SpriteRenderer sr in zus)
                    {
                        if (k % 2 == 0)
                        {
                            sr.color = invulCol;
                        }
                        else
                        {
                            sr.color = normalColor;
                        }
                    }

                }
            }
        }
        else
        {
            // The reset lets the next hit run a full cycle and always leaves the normal color in
            // place.
            k = kMax;
            if (!blinkChild)
            {
                if (GetComponent<SpriteRenderer>())
                {
                    GetComponent<SpriteRenderer>().color = normalColor;
                }
            }
            else
            {
                foreach (SpriteRenderer sr in zus)
                {
                    sr.color = normalColor;
                }
            }
        }
    }
    /// <summary>
    /// The int Random.Range excludes idling, so idling 3 gives 0, 1 or 2.
    /// </summary>
    void ChangeState()
    {
        
        GetComponent<Animator>().SetFloat("idle", UnityEngine.Random.Range(0, idling));
    }
    void ResetIdlingState()
    {
        GetComponent<Animator>().SetFloat("idle", 0);
    }

    /// <summary>
    /// Removes ai objects at or below 0 health when customDeathTime is 0; a nonzero value keeps
    /// them alive for DelayedDestroy. animHp pushes the health to the Animator every frame.
    /// </summary>
    void Update() {
        LayerId = LayerMask.GetMask("bullet_detector");


        if (currentHP <= 0 && ai&&customDeathTime==0)
        {
            Destroy(gameObject);
        }
        if (animHp) {
            anim.SetFloat ("hp", currentHP);
        }
    }

    /// <summary>
    /// A default heal, or any heal while cons is 7, adds one point capped at maxHP; any other
    /// amount refills health fully. So Heal(3) without cons 7 restores all health, while with cons
    /// 7 it restores one point.
    /// </summary>
    public void Heal(float amount=1)
    {
        if (PlayerPrefs.GetInt("cons")==7||amount==1)
        {
            // On a hard level, a heal below full health reports to HealCheack, and a success sets
            // zarabotano on GameLogic.
            if (onHardLevel)
            {
                if (currentHP < maxHP)
                {
                    if (AchievChecking.HealCheack(1))
                    {
                        GameLogic gameLogic = GameObject.Find("pointer").GetComponent<GameLogic>();
                        gameLogic.zarabotano = "achievCoin2";
                    }

                    
                }
            }
            currentHP += 1;
            if (currentHP > maxHP)
            {
                currentHP = maxHP;
            }
        }
        else
        {
            currentHP = maxHP;
        }
       

        // The heal effect appears 0.3 above the object every time, even at full health.
        Instantiate(healEffect, transform.position + new Vector3(0, 0.3f, 0), Quaternion.identity);
    }
    /// <summary>
    /// Plays the clip at the object's position unless aiNoSound is set.
    /// </summary>
    public void AiSound(AudioClip sound)
    {
        if (!aiNoSound)
        {
            CustomAudio.PlayClipAt(sound, transform.position, 1);
        }
    }

    /// <summary>
    /// Freezes a dying object: colliders off, velocity zero, script disabled with its Invokes
    /// cancelled. The mode is then chosen by customDeathTime.
    /// </summary>
    void DelayedDestroy()
    {
       // GetComponentsInChildren includes this object. For -2 only triggers are switched off here,
       // though the next line still disables the root collider.
       foreach(BoxCollider2D bc in GetComponentsInChildren<BoxCollider2D >())
        {
            if (!(customDeathTime == -2 && !bc.isTrigger))
            {
                bc.enabled = false;
            }
        }
        GetComponent<BoxCollider2D>().enabled = false;
        rb.velocity = Vector2.zero;
        if (script)
        {
            script.enabled = false;
                script.CancelInvoke();
        }
        // Revive reverses the collider and script changes after 1.5 s.
        if (customDeathTime==-1)
        {
            GetComponent<Animator>().SetBool("death", true);
            Invoke("Revive", 1.5f);
        }
        else if (customDeathTime == -2)
        {
        
            GetComponent<Animator>().SetBool("death", true);
            // CoinRain calls are staggered 0.05 s apart from 0.8 s, so with treas 12 the last one
            // runs at 0.8 + 11 * 0.05 = 1.35 s. This mode does not destroy the object.
            for (int i=0; i< treas;i++)
            {
                Invoke("CoinRain", 0.8f + i * 0.05f);
            }
            
        }
        else
        {
            // The death sprite spawns as the object is removed, and ScaleChange pulses it until
            // then. baseScale is read after the Invoke, which works because the first ScaleChange
            // runs 0.05 s later.
            Invoke("SpawnAfterDeath", customDeathTime);
            Destroy(gameObject, customDeathTime);
                Invoke("ScaleChange", 0.05f);
                baseScale = transform.localScale;
        }
    }

    /// <summary>
    /// Ends the -1 death mode. Setting customDeathTime to 0 makes the next lethal hit destroy the
    /// object outright. Dividing objectsAfterDamage by 3 undoes the killing-blow tripling, taking 6
    /// back to 2.
    /// </summary>
    void Revive()
    {
        customDeathTime = 0;
        GetComponent<Animator>().SetBool("death",false);
        currentHP = maxHP;
        objectsAfterDamage /= 3;
        foreach (BoxCollider2D bc in GetComponentsInChildren<BoxCollider2D>())
        {
            bc.enabled = true;
        }
        GetComponent<BoxCollider2D>().enabled = true;
        if (script) {script.enabled = true;}
        // A stopped HoverPlatform that serves as the script is set moving in the other direction
        // again.
        if (script && script == GetComponent<HoverPlatform>() && GetComponent<HoverPlatform>().stop)
        {
            GetComponent<HoverPlatform>().ChangeDirection();
        }
    }

    /// <summary>
    /// Runs at the same moment as the delayed Destroy and scales the sprite like the immediate
    /// death sprite without bossScale.
    /// </summary>
    void SpawnAfterDeath()
    {
        GameObject clone = Instantiate(deathAnim, deathSpawn.position, Quaternion.identity);
        clone.transform.localScale *= scaleFactor / 2;
    }
    /// <summary>
    /// Switches between baseScale and 0.75 times it every 0.05 s and keeps rescheduling itself
    /// until the object is destroyed.
    /// </summary>
    void ScaleChange()
    {
        Invoke("ScaleChange", 0.05f);
        if (transform.localScale==baseScale)
        {
            transform.localScale = baseScale * 0.75f;
        }
        else
        {
            transform.localScale = baseScale;
        }
    }



    /// <summary>
    /// Each coin spawns a little above the object, is thrown up and sideways and carries this
    /// object's name. While collected is above zero, coins are told to Fade, counting it down. At
    /// night they take the camera's shd material.
    /// </summary>
    void CoinRain()
    {
        GameObject coin = Instantiate(deathAnim, new Vector3(transform.position.x+UnityEngine.Random.Range(-0.15f,0.15f), transform.position.y + UnityEngine.Random.Range(0.4f, 0.6f), transform.position.z), Quaternion.identity);
        
        coin.GetComponent<Rigidbody2D>().velocity = new Vector2(UnityEngine.Random.Range(-3, 3), UnityEngine.Random.Range(4, 9));
        coin.GetComponent<Coin>().parentName = name;
        if (collected>0)
        {
            coin.GetComponent<Coin>().Fade();
            collected--;
        }
        if (Camera.main.GetComponent<PlayerCamera>().nightTIme && !GetComponent<NoShadow>() && coin.GetComponent<SpriteRenderer>()) { coin.GetComponent<SpriteRenderer>().material = Camera.main.GetComponent<PlayerCamera>().shd; }
    }
    /// <summary>
    /// With toucanJump 2 the impulse is (4, 3) and the next hop uses (-4, 3), so hops alternate
    /// sides.
    /// </summary>
    void ToucanHop()
    {
        rb.AddForce(new Vector2(2 * toucanJump, 3), ForceMode2D.Impulse);
        toucanJump *= -1;
    }
    /// <summary>
    /// Mirrors the object by negating its x scale.
    /// </summary>
    void Flip()
    {
        transform.localScale = new Vector3(transform.localScale.x * -1, transform.localScale.y, transform.localScale.z);
    }
}
