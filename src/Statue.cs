using UnityEngine;

public class Statue : MonoBehaviour
{
	public GameObject Spawn() { return null; }
}
