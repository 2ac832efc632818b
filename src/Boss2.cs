using UnityEngine;

public class Boss2 : MonoBehaviour
{
	public int thresh;
	public Vector2[] jumpPoints = new Vector2[3];
	public GameObject target;
}
