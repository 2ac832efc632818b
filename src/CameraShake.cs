using UnityEngine;

/// <summary>
/// On the camera: shakes it about its rest position while shakeDuration is above 0, counting it
/// down, then puts it back. The rest position follows the camera's own moves (the follow, a
/// cutscene's cut) unless fix holds it.
/// </summary>
public class CameraShake : MonoBehaviour
{
	public float shakeDuration;
	public bool fix;
	public float shakeAmount = 0.15f;
	Vector3 rest;
	Vector3 last;

	void LateUpdate()
	{
		// Moved by someone else since the last frame: that is where it rests now.
		if (!fix && transform.position != last)
			rest = transform.position;
		if (shakeDuration > 0)
		{
			transform.position = rest + new Vector3(Random.Range(-shakeAmount, shakeAmount), Random.Range(-shakeAmount, shakeAmount), 0);
			shakeDuration -= Time.deltaTime;
		}
		else
		{
			shakeDuration = 0;
			transform.position = rest;
		}
		last = transform.position;
	}
}
