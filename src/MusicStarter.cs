/*
 * When an object named exactly "player" enters the trigger, the main camera's AudioSource switches
 * to music and plays, and the trigger then destroys itself so this happens once.
 */
using UnityEngine;

public class MusicStarter : MonoBehaviour
{

    public AudioClip music;

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.name == "player")
        {
            Camera.main.GetComponent<AudioSource>().clip = music;
            Camera.main.GetComponent<AudioSource>().Play();
            Destroy(gameObject);
        }
    }
}
