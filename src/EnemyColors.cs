/*
 * Sets this object's SpriteSwapDemo sprite sheet from color, picked at random unless locked, with
 * a nonzero preset overriding either case.
 */
using UnityEngine;

public class EnemyColors : MonoBehaviour
{
    public string[] color;
    public bool locked;
    public int preset;

    // Use this for initialization
    void Start()
    {
        if (!locked)
        {
            GetComponent<SpriteSwapDemo>().SpriteSheetName = color[Random.Range(0, color.Length)];
        }

        // A preset of 0 means no preset, so index 0 can only be chosen at random.
        if (preset != 0)
        {
            GetComponent<SpriteSwapDemo>().SpriteSheetName = color[preset];
        }
    }
}
