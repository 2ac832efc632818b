/*
 * Spawns obj once at its own position, then destroys itself. It fires on Start if onStart is set,
 * or when a collider with PlatformerController or minecart2 enters its trigger.
 */
using UnityEngine;

public class OneShotSpawner : MonoBehaviour
{
    public GameObject obj;
    public Vector2 speed;
    public bool onStart;

    void Start()
    {
        if (onStart)
        {
            Spawn();
        }
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.GetComponent<PlatformerController>() || collision.GetComponent<minecart2>())
        {
            Spawn();
        }
    }

    void Spawn()
    {
        GameObject spawned = Instantiate(obj, transform.position, Quaternion.identity);
        // A non-zero speed is written to the spawned object's Particles before that object's Start
        // runs, so Particles uses it as its starting velocity.
        if (speed != Vector2.zero)
        {
            spawned.GetComponent<Particles>().speed = speed;
        }
        Destroy(gameObject);
    }
}
