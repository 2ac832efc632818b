using UnityEngine;

public class Fading : MonoBehaviour
{
    float alphaStep;
    // Use this for initialization
    void Start()
    {
        spr = GetComponent<SpriteRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
    }

    SpriteRenderer spr;

    /// <summary>
    /// alphaStep sets the step Fade1 applies; the Fade argument itself is unused.
    /// </summary>
    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "player" && collision.GetComponent<PlatformerController>())
        {
            alphaStep = -0.1f;
            Fade(-0.1f);
        }
    }

    void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "player" && collision.GetComponent<PlatformerController>())
        {
            alphaStep = 0.1f;
            Fade(0.1f);
        }
    }

    void Fade(float c)
    {
        CancelInvoke();
        // 14 steps of 0.1 over 0.26 s cover the full 0 to 1 range; CancelInvoke stops an opposite
        // fade in progress.
        for (int a = 0; a < 14; a++)
        {
            Invoke("Fade1", 0.02f * a);
        }
    }

    void Fade1()
    {
        float a = spr.color.a + alphaStep;
        if (a > 1) a = 1;
        if (a < 0) a = 0;
        // Resets RGB to white, discarding any tint on the sprite.
        spr.color = new Color(1, 1, 1, a);
    }
}
