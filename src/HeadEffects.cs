/*
 * Per-object stomp settings that GroundCheck reads when the player lands on a head.
 */
using UnityEngine;

public class HeadEffects : MonoBehaviour
{
    public float force;
    public bool noAnim;
    public float damage;
}
