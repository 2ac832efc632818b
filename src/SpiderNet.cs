using UnityEngine;

/// <summary>
/// A web that holds the player: Bullets hands it the player's speed and jump force and zeroes
/// them. ReturnSpeed, called when the web is broken, gives them back.
/// </summary>
public class SpiderNet : MonoBehaviour
{
	public PlatformerController scr;
	public float spd, jumpF;

	public void ReturnSpeed()
	{
		scr.maxSpeed = spd;
		scr.jumpForce = jumpF;
	}
}
