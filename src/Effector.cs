/*
 * Plays sounds and spawns effects by index. For a gem container, it also restores a saved gem
 * count, adds it to the player's HitPoints and hands it out one at a time through CheckCollected.
 */
using UnityEngine;

public class Effector : MonoBehaviour
{
    public AudioSource[] sounds;
    public GameObject[] effects;
    public GameObject damageEffect;
    public bool gemContainer;
    int collectedGems;

    void Start()
    {
        ReadData();
    }

    public void ReadData() //read saved gem count
    {
        if (gemContainer)
        {
            collectedGems = PlayerPrefs.GetInt(GameData.levelName + name);
            GameObject.Find("player").GetComponent<HitPoints>().gem += collectedGems;
        }
    }

    /// <summary>
    /// Uses up one saved gem per call: a stored count of 2 returns true, true, then false.
    /// </summary>
    public bool CheckCollected()
    {
        if (collectedGems > 0)
        {
            collectedGems--;
            return true;
        }
        {
            return false;
        }
    }

    public void PlaySound(int id)
    {
        sounds[id].Play();
    }

    public void Spawn(int id)
    {
        Instantiate(effects[id], transform.position, Quaternion.identity);
    }
}
