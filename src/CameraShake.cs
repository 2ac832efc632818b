using UnityEngine;

public class CameraShake : MonoBehaviour
{
	public float shakeDuration;
	public bool fix;
}
