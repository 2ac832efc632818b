/*
 * Watches the HitPoints on the mine object and, once its currentHP drops below 2, spawns a bubbles
 * effect and, 0.9 s later, an enlarged piranha with an optional splash at the same spot. Each
 * frame it also sets the PlayerCamera's minY from target's position, but only while target is this
 * same object. Start caches hp and cam, which both branches of Update read.
 */
using UnityEngine;

public class DarkWoodLevel : MonoBehaviour
{
    public GameObject mine;
    public GameObject water;
    public GameObject bubbles;
    public GameObject piranha;
    /// <summary>
    /// Update chooses this spot and the delayed Spawn reuses it, so the bubbles, fish and splash
    /// line up.
    /// </summary>
    Vector3 pos;

    public GameObject target;
    public GameObject spawner;

    public Vector2 cam1;
    public Vector2 cam2;
    /// <summary>
    /// Latches the spawn so it fires once; clearing it again re-arms the trigger.
    /// </summary>
    public bool state;

    HitPoints hp;
    PlayerCamera cam;

    void Start()
    {
        hp = mine.GetComponent<HitPoints>();
        cam = GetComponent<PlayerCamera>();
    }

    void Update()
    {
        if(!state && hp.currentHP < 2)
        {
            state = true;
            // Places the spawn 2 to 4 units left of the target at the spawner's height. For
            // example, with target x = 100 and rand = -3 the spawn point is at x = 97.
            float rand = UnityEngine.Random.Range(-4f, -2f);
            pos = new Vector3(target.transform.position.x + rand, spawner.transform.position.y, 0f);
            Instantiate(bubbles, pos, Quaternion.identity);
            Invoke("Spawn", 0.9f);
        }
        if (target == gameObject)
        {
            if (target.transform.position.x > 145.3f && target.transform.position.y < 24.3f)
            {
                cam.minY = 18.26f;
            }
            else
            {
                if (target.transform.position.x > 124.7f)
                {
                    // Past x = 124.7 (outside the lower-right zone), once the camera has climbed
                    // to 28.2 the floor is held there; below that it stays at 20.68.
                    if (Camera.main.transform.position.y >= 28.2f)
                    {
                        cam.minY = 28.2f;
                    }
                    else
                    {
                        cam.minY = 20.68f;
                    }
                }
                else
                {
                    cam.minY = 20.68f;
                }
            }
        }
    }

    void Spawn()
    {
        GameObject fish = Instantiate(piranha, pos, Quaternion.identity);
        if (fish.GetComponent<Jumping>())
        {
            fish.GetComponent<Jumping>().speed.y = 6;
        }
        fish.transform.localScale *= 1.5f;
        if (water != null)
        {
            GameObject splash = Instantiate(water, pos, Quaternion.identity);
            float size = 1;
            if (splash.GetComponent<SpriteRenderer>())
            {
                // The splash is scaled by its own sprite width plus 0.5, so a width of 2 gives
                // ×2.5. Without a SpriteRenderer the size stays 1.
                size = splash.GetComponent<SpriteRenderer>().bounds.size.x + 0.5f;
            }
            splash.transform.localScale *= size;
        }
    }
}
