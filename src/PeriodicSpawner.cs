/*
 * Every time seconds from Start, Spawn sets the animator's attack flag if there is an Animator.
 * When stoneRandomizer is set, Spawn also instantiates spawn at the spawner's position, or at its
 * own if spawner is null, with a random scale from 0.7 to 1.2. Without stoneRandomizer, Spawn
 * creates nothing itself. AnimReset clears a named flag, and sosound plays the AudioSource only
 * while it is enabled.
 */
using UnityEngine;

public class PeriodicSpawner : MonoBehaviour
{
    public GameObject spawn;
    public float time;
    Animator anim;
    public GameObject spawner;
    public bool stoneRandomizer;

    void Start()
    {
        if (GetComponent<AudioSource>())
        {
            // Audio falloff distances come from CustomAudio's shared min and max values.
            GetComponent<AudioSource>().minDistance = CustomAudio.min;
            GetComponent<AudioSource>().maxDistance = CustomAudio.max;
        }

        InvokeRepeating("Spawn", time, time);
        if (GetComponent<Animator>())
        {
            anim = GetComponent<Animator>();
        }
    }

    void Spawn()
    {
        if (anim)
        {
            anim.SetBool("attack", true);
        }
        if (stoneRandomizer)
        {
            Spw2();
        }
    }

    void Spw2()
    {
        GameObject obj;
        if (spawner == null)
        {
            obj = Instantiate(spawn, transform.position, Quaternion.identity);
        }
        else
        {
            obj = Instantiate(spawn, spawner.transform.position, Quaternion.identity);
        }

        if (stoneRandomizer)
        {
            // Scale is multiplied by a random factor from 0.7 to 1.2.
            obj.transform.localScale *= Random.Range(0.7f, 1.2f);
        }
    }

    void AnimReset(string boolName)
    {
        if (anim)
        {
            anim.SetBool(boolName, false);
        }
    }

    public void sosound()
    {
        if (GetComponent<AudioSource>().enabled)
        {
            GetComponent<AudioSource>().Play();
        }
    }


}
