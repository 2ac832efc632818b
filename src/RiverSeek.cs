using UnityEngine;

public class RiverSeek : MonoBehaviour
{
	public GameObject target;
}
