/*
 * Hitting solid "ground" (but not a one-way platform) sets isJump on the parent controller.
 */
using UnityEngine;

public class HeadChecker : MonoBehaviour
{
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "ground"&& !collision.gameObject.GetComponent<PlatformEffector2D>())
        {
            GetComponentInParent<PlatformerController>().isJump = true;

        }
    }
}
