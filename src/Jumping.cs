using UnityEngine;

public class Jumping : MonoBehaviour
{
	public Vector2 speed;
	public float cd;
	public int jumps;
	public bool right, dontJumpOnStart;
}
