using UnityEngine;

/// <summary>
/// A rail segment (a trigger tagged "rail"); it holds only what the carts read. MineCart takes its
/// speed, its angle (unless adaptive) and the height y to put the cart at; a tube sends the cart to
/// pos. minecart2 climbs steeper on a tilt rail.
/// </summary>
public class Rail : MonoBehaviour
{
	public bool tube, adaptive, tilt;
	public Vector2 speed;
	public float angle, y;
	public Vector3 pos;
}
