using UnityEngine;

public class Rail : MonoBehaviour
{
	public bool tube, adaptive, tilt;
	public Vector2 speed;
	public float angle, y;
	public Vector3 pos;
}
