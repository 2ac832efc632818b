/*
 * Freezes the Rigidbody2D once its y position reaches y or lower, then disables this check.
 */
using UnityEngine;

public class BrunchCatch : MonoBehaviour
{
    public float y;
    
    void Update()
    {
        if (transform.position.y <= y)
        {
            GetComponent<Rigidbody2D>().velocity = Vector2.zero;
            GetComponent<Rigidbody2D>().gravityScale = 0;
            enabled = false;
            }
    }
}
