/*
 * An empty component whose Start and Update do nothing.
 */
using UnityEngine;

public class FireWood : MonoBehaviour {

	void Start () {
	}
	void Update () {
        
    }
}
