/*
 * Runs the final boss fight as a chain of attacks. Cast calls SelectAttack, which picks the
 * attack, advances currentStage and sinks the boss at set stages. Cast then sets the "summon"
 * trigger, or for the fire attack starts the Wait coroutine. Summon spawns that attack's minions
 * or projectiles into currentEnemies, scaled by currentStage and the hard flag, and the fire
 * attack queues patterns in fireAttacks for FireAttacks to play later. Update calls Cast again
 * once currentEnemies holds nothing live, while the cd flag, cleared by a delayed Refresh, keeps
 * casts apart.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FinalBoss : MonoBehaviour
{
    Animator anim;
    /// <summary>
    /// Counts casts. It starts at 0, which Update treats as not started, and each cast adds one, so
    /// every attack grows with it.
    /// </summary>
    public int currentStage = 0;
    /// <summary>
    /// Last attack picked, 0 to 6. SelectAttack avoids repeating it and Summon switches on it.
    /// </summary>
    int attackType;

    public GameObject greenFrog;
    public GameObject fireFrog;
    public GameObject fireBall;
    public GameObject slime;
    public GameObject toucan;
    public GameObject poof;
    public GameObject fire2;
    public GameObject spawner;
    public GameObject slimeMonster;
    public GameObject castEffect;
    public GameObject castObl;
    public GameObject[] arrows;
    /// <summary>
    /// Next stage at which SelectAttack lowers the boss and base.
    /// </summary>
    int nextSinkStage = 3;
    public GameObject smkTrail;
    /// <summary>
    /// Cooldown flag set by Cast and cleared by Refresh through Invoke; while it is set, Update's
    /// repeated Cast calls do nothing.
    /// </summary>
    bool cd;

    /// <summary>
    /// Slot of fireAttacks that the next FireAttacks call plays; reset for each fire cast.
    /// </summary>
    int fireAttacksCount;
    int[] fireAttacks;
    /// <summary>
    /// Slot where Summon stores the next fire pattern; it only advances outside hard mode.
    /// </summary>
    int fireWaveIndex;
    /// <summary>
    /// Minions of the current attack, which Update waits on. Start replaces this with a 50-slot
    /// array and slots are never cleared, so a living minion from an earlier attack still holds off
    /// the next cast.
    /// </summary>
    public GameObject[] currentEnemies = new GameObject[52];
    IEnumerator attackRoutine;
    public GameObject base1;
    public GameObject smoke;
    public AudioClip obval;
    GameObject player;
    public SpriteRenderer sh1;
    public SpriteRenderer sh2;
    public BoxCollider2D head;
    /// <summary>
    /// Hard mode tints and strengthens minions, swaps the fire attack for blood projectiles and
    /// moves the spikes.
    /// </summary>
    public bool hard;

    public GameObject spikes;
    public AudioClip spikesSound;

    public GameObject blood1;
    public GameObject blood2;
    public GameObject blood3;
    void Start()
    {
        player = GameObject.Find("player");
        anim = GetComponent<Animator>();
        // Indexed by fireWaveIndex, which grows by one per summon animation in a fire attack, so one
        // attack may use up to currentStage + 1 of these 32 slots.
        fireAttacks = new int[32];
        // Runs the first cast at once, taking currentStage from 0 to 1 so that Update's minion
        // check starts.
        Cast();
        currentEnemies = new GameObject[50];
    }
    void SelectAttack()
    {
        // Range(0, 7) returns 0 to 6. On a repeat the roll moves up one, or down from 6, so the
        // same attack never runs twice in a row; after attack 3, a roll of 3 becomes 4, giving 4
        // two chances in seven.
        int t = Random.Range(0, 7);
        if (attackType == t)
        {
            if (t != 6)
                t++;
            else
                t--;
        }
        attackType = t;
        // Every cast, whatever its attack, moves to the next stage.
        currentStage++;
        // Sink stages run 3, 5, 7, 9, then 10 and 11 once nextSinkStage reaches 9; after 11 nextSinkStage
        // stops growing, so this branch never fires again.
        if (currentStage == nextSinkStage)
        {
            if (currentStage < 11)
            {
                if (nextSinkStage < 8)
                    nextSinkStage += 2;
                else
                    nextSinkStage++;
            } else
            {
                // Only the last sink, at stage 11, hides both shields, clears HitPoints.invul and
                // enables the head collider.
                sh1.enabled = false;
                sh2.enabled = false;
                GetComponent<HitPoints>().invul = false;
                head.enabled = true;
            }
            // Boss and base move down together by 0.64 at each sink.
            base1.transform.position += new Vector3(0f, -0.64f, 0f);
            transform.position += new Vector3(0f, -0.64f, 0f);
            // The smoke row loses one puff every two stages and shifts right by 0.8 each time:
            // stage 3 gives 8 puffs from x -0.26, stage 9 gives 5 from x 2.14, and stage 11 gives
            // 4.
            for (int k = 0; k < 8 - (currentStage - 3) / 2; k++)
            {
                Instantiate(smoke, new Vector3(-0.26f + 1.33f * k + 0.8f * ((currentStage - 3) / 2), -2.22f, 0f), Quaternion.identity);
            }
            Camera.main.GetComponent<CameraShake>().shakeDuration += 0.6f;
            CustomAudio.PlayClipAt(obval, transform.position, 1f);
        }
    }
    void Update()
    {
        if (currentStage != 0)
        {
            // The null check on a game object also counts destroyed objects as null, so killed
            // minions drop out of this count.
            int aliveEnemies = 0;
            for (int i = 0; i < currentEnemies.Length; i++)
            {
                if (currentEnemies[i] != null)
                    aliveEnemies++;
            }
            // With no minions left, Cast is called every frame, and cd turns all but one call into
            // no-ops until Refresh runs. Fire attacks put nothing in currentEnemies, so after one
            // the wait is set by the cooldown unless earlier minions still live.
            if (aliveEnemies == 0)
            {
                Cast();
            }
        }
        if (player != null && player.transform.position.x < transform.position.x)
        {
            // Both branches keep the 1.832 size and only flip the x sign to face the player.
            transform.localScale = new Vector3(-1.832f, 1.832f, 1f);
        }
        else
        {
            transform.localScale = new Vector3(1.832f, 1.832f, 1f);
        }
    }
    void Refresh()
    {
        cd = false;
    }
    void Cast()
    {
        // In hard mode each new cast first lowers the spikes, undoing the rise that Spk makes
        // after a green frog attack.
        if (hard && !cd)
            Nazad();
        if (!cd)
        {
            SelectAttack();
            if (attackType != 2)
            {
                // The next cast can come 3 s after this one, once the minions are gone.
                Invoke("Refresh", 3f);
                anim.SetTrigger("summon");
            } else
            {
                // The fire attack has currentStage + 1 summons, so both wave counters reset and
                // its cooldown grows with the stage: at stage 2 it is 2.5 + 1.22 * 3 = 6.16 s.
                fireAttacksCount = 0;
                fireWaveIndex = 0;
                attackRoutine = Wait(0.9f);
                StartCoroutine(attackRoutine);
                Invoke("Refresh", 2.5f + 1.22f * (currentStage + 1));
            }
            cd = true;
        }
    }

    /// <summary>
    /// The implicit bool test on a game object is false for null and destroyed objects, so only
    /// live slots holding HitPoints take the 300 damage.
    /// </summary>
    public void CleanMinions() // Очистка врагов на экране
    {
        foreach(GameObject enemy in currentEnemies)
        {
            if ((enemy != false) && (enemy.GetComponent<HitPoints>() != false))
            {
                enemy.GetComponent<HitPoints>().TakeDamage(300, 1, 3123123, 0, string.Empty);
            }
        }
    }
    /// <summary>
    /// Spawns the attack that the last Cast chose, reading attackType, currentStage and hard, so it
    /// must run after Cast. Nothing in this class calls it.
    /// </summary>
    public void Summon()
    {
        Instantiate(castEffect, castObl.transform.position, Quaternion.identity);
        switch (attackType)
        {
            //0 - зеленые лягушки
            case 0:
                int counter = 3;
                // One frog plus one per two stages, so stage 5 gives 3. Frog i spawns at camera x
                // - 6 + 2i, 5 units above the camera.
                int summonCount = (int)Mathf.Floor(currentStage / 2) + 1;
                for (int i = 0; i < summonCount; i++)
                {
                    currentEnemies[i] = Instantiate(greenFrog,
                        Camera.main.transform.position - new Vector3((6 - i * 2), -5f, -3f), Quaternion.identity);
                    if (hard)
                        currentEnemies[i].GetComponent<SpriteRenderer>().color = new Color(1f, 0.13f, 0.16f, 0.78f);
                    currentEnemies[i].GetComponent<Jumping>().dontJumpOnStart = true;
                    // counter runs 3, 2, 1, -1, -2 and skips 0, so frogs jump 4, 3, 2, 2, 3 times,
                    // and from the fourth frog on they face and go left.
                    currentEnemies[i].GetComponent<Jumping>().jumps = 1 + Mathf.Abs(counter);
                    if (hard)
                        currentEnemies[i].GetComponent<HitPoints>().maxHP = 4;
                    if (counter < 0)
                    {
                        currentEnemies[i].GetComponent<Jumping>().right = false;
                        Vector3 scale = currentEnemies[i].transform.localScale;
                        scale.x *= -1;
                        currentEnemies[i].transform.localScale = scale;
                    }
                    counter--;
                    if (counter == 0)
                        counter--;
                }
                // Hard mode raises the spikes 1 s later, and the next Cast lowers them.
                if (hard)
                    Invoke("Spk", 1f);
                break;

            //1 - желтые лягушки
            case 1:
                for (int i = 0; i < 2; i++)
                {
                    // The two frogs spawn mirrored about the camera at x -(6 - 0.2 * stage) and
                    // +(6 - 0.2 * stage), 3.4 below it, so they start closer each stage: at stage
                    // 5 they are 5 units to each side.
                    currentEnemies[i] = Instantiate(fireFrog, Camera.main.transform.position - new Vector3((6 - currentStage * 0.2f) - i * (12 - currentStage * 0.4f) , 3.4f, -10f), Quaternion.identity);
                    GameObject spawnedPoof = Instantiate(poof, Camera.main.transform.position - new Vector3((6 - currentStage * 0.2f) - i * (12 - currentStage * 0.4f), 3.4f, -10f), Quaternion.identity);
                    // Integer division makes the poof grow in steps: stage 5 gives 2 * (2 + 1) =
                    // 6.
                    spawnedPoof.transform.localScale = new Vector3(2 * (currentStage / 2 + 1), 2 * (currentStage / 2 + 1), 1);
                    currentEnemies[i].GetComponent<HitPoints>().maxHP += 4;
                    float scaleDivisor = 2;
                    // Hard mode grows the frogs more slowly: at stage 6 they are 3 times their
                    // size against 4 times normally.
                    if (hard)
                        scaleDivisor = 3;
                    // Only the first frog gets PeriodicAttack.right set; the scaling is the same
                    // in both branches.
                    if (i == 0)
                    {
                        currentEnemies[i].GetComponent<PeriodicAttack>().right = true;
                        Vector3 scale = currentEnemies[i].transform.localScale;
                        // Float division here, so at stage 4 with scaleDivisor 2 the frog is drawn three
                        // times its size.
                        scale.x *= 1f * (currentStage / scaleDivisor + 1f);
                        scale.y *=  1f * (currentStage / scaleDivisor + 1f);
                        currentEnemies[i].transform.localScale = scale;
                    }
                    else
                    {
                        Vector3 scale = currentEnemies[i].transform.localScale;
                        scale.x *= 1f * (currentStage / scaleDivisor + 1f);
                        scale.y *= 1f * (currentStage / scaleDivisor + 1f);
                        currentEnemies[i].transform.localScale = scale;
                    }
                }
                break;
            case 2:
                // The pattern is recorded for FireAttacks and also chooses what spawns now.
                int pattern = Random.Range(0, 4);
                fireAttacks[fireWaveIndex] = pattern;
                GameObject spawned;
                int side = 1;
                // Range(0, 10) returns 0 to 9, so side is -1 on rolls 6 to 9, four times in ten.
                if (Random.Range(0, 10) > 5)
                    side = -1;
                switch (pattern)
                {
                    //0 - колонна, левый верхний угол
                    case 0:
                        if (!hard)
                        {
                            spawned = Instantiate(smkTrail, new Vector3(-1.78f, -1.79f, 0f), Quaternion.identity);
                            spawned.transform.localScale = new Vector3(spawned.transform.localScale.x, spawned.transform.localScale.y * -1f, 1f);
                            spawned.transform.Rotate(new Vector3(0f, 0f, -90f));
                        }
                        else
                        {
                            // The hard projectile starts 7.4 units right of the camera and flies
                            // left, or starts left, mirrored, and flies right. Its speed gains 1
                            // per four stages by integer division, so it is 10 at stage 7.
                            spawned = Instantiate(blood1, new Vector3(Camera.main.transform.position.x + 7.4f * side, -2f), Quaternion.identity);
                            if (side > 0)
                                spawned.GetComponent<Rigidbody2D>().velocity = new Vector2(-9 - currentStage / 4, 0);
                            else
                            {
                                spawned.transform.localScale = new Vector3(spawned.transform.localScale.x * -1, spawned.transform.localScale.y, 1f);
                                spawned.GetComponent<Rigidbody2D>().velocity = new Vector2(9 + currentStage / 4, 0);
                            }
                        }
                        break;

                    //1 - колонна, правый верхний угол
                    case 1:
                        if (!hard)
                        {
                            spawned = Instantiate(smkTrail, new Vector3(10.71f, -1.03f, 0f), Quaternion.identity);
                            spawned.transform.Rotate(new Vector3(0f, 0f, -90f));
                        }
                        else
                        {
                            spawned = Instantiate(blood1, new Vector3(Camera.main.transform.position.x + 7.4f * side, -1f), Quaternion.identity);
                            if (side > 0)
                                spawned.GetComponent<Rigidbody2D>().velocity = new Vector2(-9 - currentStage / 4, 0);
                            else
                            {
                                spawned.transform.localScale = new Vector3(spawned.transform.localScale.x * -1, spawned.transform.localScale.y, 1f);
                                spawned.GetComponent<Rigidbody2D>().velocity = new Vector2(9 + currentStage / 4, 0);
                            }
                        }
                        break;

                    //2 - огненный луч, левый
                    case 2:
                        if (!hard)
                        {
                            for (int i = 0; i < 7; i++)
                            {
                                // Seven trails 1.1 apart, the same spacing that FireAttacks uses
                                // for pattern 2's falling fireballs.
                                spawned = Instantiate(smkTrail, new Vector3(-1.65f + i * 1.1f, 4.16f, 0f), Quaternion.identity);
                            }
                        }
                        else
                        {
                            spawned = Instantiate(blood2, new Vector3(Camera.main.transform.position.x + 7.4f * side, -1.53f), Quaternion.identity);
                            if (side > 0)
                                spawned.GetComponent<Rigidbody2D>().velocity = new Vector2(-6 - currentStage / 4, 0);
                            else
                            {
                                spawned.transform.localScale = new Vector3(spawned.transform.localScale.x * -1, spawned.transform.localScale.y, 1f);
                                spawned.GetComponent<Rigidbody2D>().velocity = new Vector2(6 + currentStage / 4, 0);
                            }
                        }
                        break;

                    //3 -  огненный луч, правый
                    case 3:
                        if (!hard)
                        {
                            for (int i = 0; i < 7; i++)
                            {
                                spawned = Instantiate(smkTrail, new Vector3(10.65f - i * 1.1f, 4.16f, 0f), Quaternion.identity);
                            }
                        } else
                        {
                            // Hard pattern 3 spawns blood3 at the player's position.
                            Instantiate(blood3, player.transform.position, Quaternion.identity);
                        }
                        break;
                }
                // In hard mode nothing is queued and the index stays put, so every wave writes
                // slot 0 and FireAttacks never runs.
                if (!hard)
                {
                    // Delay is currentStage * 0.9 + 1.1 - fireWaveIndex * 0.8 seconds, e.g. stage 2 gives
                    // 3.8, 3.0 and 2.2 s, so all waves fire close together near the end of the
                    // cast.
                    Invoke("FireAttacks", fireWaveIndex * 0.1f + (currentStage + 1) * 0.9f - fireWaveIndex * 0.9f + 0.2f);
                    // If waves are summoned 0.9 s apart, each delay is 0.8 s shorter than the
                    // last, so FireAttacks calls land 0.1 s apart in summon order, matching
                    // fireAttacksCount reading the slots in order.
                    fireWaveIndex++;
                }
                break;
            //3 - огонь везде
            case 3:
                if (!hard)
                {
                    // Spawns 1 + stage / 2 slimes with x speed -4 to 3 and y speed 3 to 9, since
                    // integer Range excludes its maximum; stage 4 gives 3 slimes.
                    for (int i = 0; i < 1 + currentStage / 2; i++)
                    {
                        currentEnemies[i] = Instantiate(slime, transform.position, Quaternion.identity);
                        currentEnemies[i].GetComponent<Rigidbody2D>().velocity = new Vector2(Random.Range(-4, 4), Random.Range(3, 10));
                        currentEnemies[i].GetComponent<Bullets>().final = true;
                        currentEnemies[i].GetComponent<Bullets>().slime = 1 + currentStage * 0.05f;
                    }
                }
                else
                {
                    // Hard slimes fan out by index: x speed is 4 or 5 times (i - 1), so slime 0
                    // goes left, 1 straight up, 2 right and 3 right at double speed.
                    for (int i = 0; i < 1 + currentStage / 3; i++)
                    {
                        currentEnemies[i] = Instantiate(slime, transform.position, Quaternion.identity);
                        currentEnemies[i].GetComponent<Rigidbody2D>().velocity = new Vector2(Random.Range(4, 6) * (-1 + i), Random.Range(3, 10));
                        currentEnemies[i].GetComponent<Bullets>().final = true;
                    }
                }
                break;
            //4 - туканы
            case 4:
                if (!hard)
                    attackRoutine = Touc(0.3f);
                else
                    attackRoutine = Touc(0.2f);
                // StartCoroutine runs Touc up to its first yield at once, so the first toucan is
                // in currentEnemies before Summon returns.
                StartCoroutine(attackRoutine);
                break;
            case 5:
                currentEnemies[0] = Instantiate(fire2, spawner.transform.position, Quaternion.identity);
                // Integer division means the speed only gains 1 at every sixth stage.
                currentEnemies[0].GetComponent<seeka>().speed += currentStage / 6;
                currentEnemies[0].GetComponent<Particles>().rate = 2 + currentStage * 0.4f;
                break;
            //6 - монстр
            case 6:
                currentEnemies[0] = Instantiate(slimeMonster, Camera.main.transform.position + new Vector3(-8.6f , -3.65f, 10f), Quaternion.identity);
                if (hard)
                    currentEnemies[0].GetComponent<SpriteRenderer>().color = new Color(1f, 0.13f, 0.16f, 0.78f);
                currentEnemies[0].GetComponent<Animator>().SetFloat("speed", 2);
                if (!hard)
                {
                    // Integer division again: stages 0 to 4 keep the size and stages 5 to 9 double
                    // it. Hard mode divides as float, so stage 17 triples the size, and its maxHP
                    // change of stage - 4 lowers maxHP below stage 4.
                    currentEnemies[0].transform.localScale *= 1 + currentStage / 5;
                    currentEnemies[0].GetComponent<HitPoints>().maxHP += currentStage;
                }
                else
                {
                    currentEnemies[0].transform.localScale *= 1 + (float)currentStage / 8.5f;
                    currentEnemies[0].GetComponent<HitPoints>().maxHP += currentStage - 4;
                }
                currentEnemies[0].GetComponent<Rigidbody2D>().velocity = new Vector2(1.2f, 0);
                if (hard)
                {
                    // Hard mode adds a second, mirrored monster that starts on the right and walks
                    // left.
                    currentEnemies[1] = Instantiate(slimeMonster, Camera.main.transform.position + new Vector3(8.6f, -3.65f, 10f), Quaternion.identity);
                    if (hard)
                        currentEnemies[1].GetComponent<SpriteRenderer>().color = new Color(1f, 0.13f, 0.16f, 0.78f);
                    currentEnemies[1].GetComponent<Animator>().SetFloat("speed", 2);
                    currentEnemies[1].transform.localScale = new Vector3(currentEnemies[1].transform.localScale.x * -1, currentEnemies[1].transform.localScale.y, 1f);
                    currentEnemies[1].GetComponent<Rigidbody2D>().velocity = new Vector2(-1.2f, 0f);
                    currentEnemies[1].transform.localScale *= 1 + (float)currentStage / 8.5f;
                    currentEnemies[1].GetComponent<HitPoints>().maxHP += currentStage - 4;
                }
                break;
        }
    }
    /// <summary>
    /// Plays the next stored pattern, one slot per call: 0 sends a fireball rightward from the
    /// left, 1 sends one leftward from the right, and 2 and 3 drop a row of seven fireballs 1.1
    /// apart, starting from the left or the right.
    /// </summary>
    void FireAttacks()
    {
        switch (fireAttacks[fireAttacksCount])
        {
            case 0:
                GameObject fb = Instantiate(fireBall, Camera.main.transform.position + new Vector3(-5.9f, -3.05f, 10f), Quaternion.identity);
                fb.GetComponent<Rigidbody2D>().velocity = new Vector2(8f, 0);
                break;
            case 1:
                GameObject fb1 = Instantiate(fireBall, Camera.main.transform.position + new Vector3(5.9f, -2.2f, 10f), Quaternion.identity);
                Vector3 scale = fb1.transform.localScale;
                scale.x *= -1;
                fb1.transform.localScale = scale;
                fb1.GetComponent<Rigidbody2D>().velocity = new Vector2(-8f, 0f);
                break;
            case 2:
                for (int i = 0; i < 7; i++)
                {
                    GameObject fb2 = Instantiate(fireBall, Camera.main.transform.position + new Vector3(-6.3f + i * 1.1f, 3.4f, 10f), Quaternion.identity);
                    fb2.transform.Rotate(new Vector3(0f, 0f, -90f));
                    // Bullets speed 0 and near-zero gravity leave the downward velocity of 7 to
                    // carry the fireball.
                    fb2.GetComponent<Bullets>().speed = 0;
                    fb2.GetComponent<Rigidbody2D>().gravityScale = 0.001f;
                    fb2.GetComponent<Rigidbody2D>().velocity = new Vector2(0, -7);
                }
                break;
            case 3:
                for (int i = 0; i < 7; i++)
                {
                    GameObject fb3 = Instantiate(fireBall, Camera.main.transform.position + new Vector3(6.1f - i * 1.1f, 3.4f, 10f), Quaternion.identity);
                    fb3.transform.Rotate(new Vector3(0f, 0f, -90f));
                    fb3.GetComponent<Bullets>().speed = 0;
                    fb3.GetComponent<Rigidbody2D>().gravityScale = 0.001f;
                    fb3.GetComponent<Rigidbody2D>().velocity = new Vector2(0, -7);
                }
                break;
        }
        fireAttacksCount++;
    }
    /// <summary>
    /// Sets the summon trigger currentStage + 1 times, time seconds apart; at stage 2 that is at 0,
    /// 0.9 and 1.8 s.
    /// </summary>
    IEnumerator Wait(float time)
    {
        int count = 0;
        while (count < currentStage + 1)
        {
            anim.SetTrigger("summon");
            yield return new WaitForSeconds(time);
            count++;
        }
    }
    /// <summary>
    /// Spawns currentStage + 1 toucans, time seconds apart, each with a poof at the same spot, and
    /// stores toucan k in slot k so that Update waits for them.
    /// </summary>
    IEnumerator Touc(float time)
    {
        int count = 0;
        while (count < currentStage + 1)
        {
            Vector3 offset;
            if (!hard)
            {
                offset = new Vector3(Random.Range(-6f, 6f), Random.Range(1f, 2.1f), 10f);
            }
            else
            {
                float offsetY = Random.Range(-2.1f, 2.1f);
                float offsetX = Random.Range(-6f, 6f);
                // In hard mode y ranges from -2.1 to 2.1 around the camera, but a toucan at or
                // below -1 moves to x 4 to 6, so low toucans only appear on the right.
                if (offsetY <= -1f)
                {
                    offsetX = Random.Range(4f, 6f);
                }
                offset = new Vector3(offsetX, offsetY, 10f);
            }

            Instantiate(poof,
                Camera.main.transform.position + offset, Quaternion.identity);
            GameObject newToucan = Instantiate(toucan,
                Camera.main.transform.position + offset,
                Quaternion.identity);
            if (hard)
                newToucan.GetComponent<SpriteRenderer>().color = new Color(1f, 0.13f, 0.16f, 0.78f);
            else
                newToucan.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0.78f);
            newToucan.GetComponent<DetectAttack>().range = 20;
            newToucan.GetComponent<DetectAttack>().cstm = 1.2f;
            newToucan.GetComponent<SpriteSwapDemo>().SpriteSheetName = "toucan 3";
            newToucan.GetComponent<EnemyColors>().locked = true;
            currentEnemies[count] = newToucan;
            yield return new WaitForSeconds(time);
            count++;
        }
    }
    /// <summary>
    /// Puts the spikes at a fixed spot and moves them up at 3.7 for 0.2 s, about 0.74 units, until
    /// Stopik halts them; Nazad moves them down the same way.
    /// </summary>
    void Spk()
    {
        spikes.transform.position = new Vector3(0.25f, -1f, 0f);
        spikes.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 3.7f);
        Invoke("Stopik", 0.2f);
        CustomAudio.PlayClipAt(spikesSound, transform.position, 1f);
    }
    void Nazad()
    {
        spikes.GetComponent<Rigidbody2D>().velocity = new Vector2(0, -3.7f);
        Invoke("Stopik", 0.2f);
    }
    void Stopik()
    {
        spikes.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
    }
}
