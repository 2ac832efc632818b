using UnityEngine;

public class SpiderNet : MonoBehaviour
{
	public PlatformerController scr;
	public float spd, jumpF;
	public void ReturnSpeed() { }
}
