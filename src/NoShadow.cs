/*
 * Fades the assigned light by 0.12 intensity per frame. Particles also checks for this component
 * to skip the night material.
 */
using UnityEngine;

public class NoShadow : MonoBehaviour
{
    public Light lgt;
    Material mat;
    void Update()
    {
        if (lgt != null)
        {
            lgt.intensity -= 0.12f;
        }
    }
}
