using UnityEngine;

/// <summary>
/// Keeps this object alive through scene loads.
/// </summary>
public class DontDestroy : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        DontDestroyOnLoad(this.gameObject);
    }
}
