/*
 * Runs a one-time ghost encounter: the first player with HitPoints to enter the trigger unlocks
 * GameLogic on "pointer", destroys the amulet and releases a ghost. After that, Stop and Spawn
 * call each other through Invoke. A ghost appears near the player, lives 5 or 8 seconds, vanishes
 * in a poof, and another follows 5 seconds later. A saved "consAv5" of 1 removes the wraith and
 * amulet at start.
 */
using UnityEngine;

public class GraveWraith : MonoBehaviour
{
    public GameObject poof;
    public GameObject ghost;
    public GameObject amulet;
    public AudioClip sound;
    /// <summary>
    /// Stops the trigger from starting the encounter a second time.
    /// </summary>
    bool triggered;
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "player" && collision.gameObject.GetComponentInParent<HitPoints>() && triggered==false)
        {
            GameObject.Find("pointer").GetComponent<GameLogic>().unlocked = true;
            triggered = true;
            Instantiate(poof, transform.position, Quaternion.identity);
            currentGhost = Instantiate(ghost, transform.position, Quaternion.identity);
            Destroy(amulet);
            CustomAudio.PlayClipAt(sound, transform.position, 1);
            Invoke("Stop", 8);
        }
    }
    private void Start()
    {
        if (PlayerPrefs.GetInt("consAv5") == 1) { Destroy(gameObject); Destroy(amulet); }
    }
    void Stop()
    {
        if (currentGhost != null)
        {
            Instantiate(poof, currentGhost.transform.position, Quaternion.identity);
            Destroy(currentGhost);
        }
        Invoke("Spawn", 5);

    }
    void Spawn()
    {
        float time = 8;

        int type = Random.Range(0, 3);
        float xSign = 1;
        float ySign = 1;
        // Values 6 to 9 flip the sign, so each axis is negative 40% of the time.
        if (Random.Range(0, 10) > 5) { xSign = -1; }
        if (Random.Range(0, 10) > 5) { ySign = -1; }
        // Integer Random.Range excludes the max: x offset is 3 or 4 and y offset is always 2, each
        // signed by xSign or ySign.
        Vector2 pos = new Vector2(Random.Range(3, 5) * xSign + player.transform.position.x, Random.Range(2, 3) * ySign + player.transform.position.y);
        // Type 2 appears nearly above or below the player, 0.5 to 0.7 units aside; types 1 and 2
        // live 5 seconds, type 0 keeps 8.
        if (type == 2) { pos = new Vector2(Random.Range(0.5f, 0.7f) * xSign + player.transform.position.x, Random.Range(2, 3) * ySign + player.transform.position.y); time = 5; }
        if(type==1) { time = 5; }
        Instantiate(poof, pos, Quaternion.identity);
        currentGhost = Instantiate(ghost, pos, Quaternion.identity);
        // The ghost prefab must carry MiniGhost.
        currentGhost.GetComponent<MiniGhost>().type = type;


        Invoke("Stop", time);
    }
    GameObject currentGhost;
    public GameObject player;
}
