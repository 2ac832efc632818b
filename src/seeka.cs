using UnityEngine;

/// <summary>
/// The final boss' fire: it homes on the player at speed (units a second).
/// </summary>
public class seeka : MonoBehaviour
{
	public float speed;
	GameObject player;

	void Start()
	{
		player = GameObject.Find("player");
	}

	void Update()
	{
		Vector2 gap = player.transform.position - transform.position;
		transform.position += (Vector3)(gap.normalized * speed * Time.deltaTime);
	}
}
