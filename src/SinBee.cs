using UnityEngine;

public class SinBee : MonoBehaviour
{
    public float a;
    float startY;
    public float x;
    // Start is called before the first frame update
    void Start()
    {
       
        startY = transform.position.y;
    }

    // Update is called once per frame
    void Update()
    {
        // One full wave takes about 210 frames (2π / 0.03).
        x = x + 0.03f;
        // Height stays within startY ± a.
        transform.position = new Vector3(transform.position.x + 0.03f , startY+ Mathf.Sin(x)*a, transform.position.z);

    }
}
