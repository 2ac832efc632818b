using UnityEngine;

/// <summary>
/// An arena statue: Spawn releases the enemy it holds where it stands.
/// </summary>
public class Statue : MonoBehaviour
{
	public GameObject enemy;

	public GameObject Spawn()
	{
		return Instantiate(enemy, transform.position, Quaternion.identity);
	}
}
