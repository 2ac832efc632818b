using UnityEngine;

public class seeka : MonoBehaviour
{
	public float speed;
}
