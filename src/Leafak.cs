/*
 * Sets the animator's deactivated flag as soon as the object starts.
 */
using UnityEngine;

public class Leafak : MonoBehaviour
{
    void Start()
    {
        GetComponent<Animator>().SetBool("deactivated", true);
    }
    void Update()
    {
        
    }
}
