using UnityEngine;

public class Isometric : MonoBehaviour
{
	public float dpoint;
}
