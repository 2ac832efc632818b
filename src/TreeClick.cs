/*
 * Spawns a leaf within half a unit of this object on each left click made while the cursor is over
 * its collider.
 */
using UnityEngine;

public class TreeClick : MonoBehaviour {

    public bool active;
    public GameObject leaf;

	void OnMouseEnter () {
		active = true;
	}

	void OnMouseExit () {
		active = false;
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetMouseButtonDown (0)) {
			if (active) {
				Instantiate (leaf, transform.position+new Vector3(Random.Range(-0.5f, 0.5f), Random.Range(-0.5f, 0.5f), 0), Quaternion.identity);
			}
		}
	}
}
