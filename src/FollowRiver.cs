/*
 * Finds the object named "plot" on Start; Update does nothing.
 */
using UnityEngine;

public class FollowRiver : MonoBehaviour
{
    GameObject player;
	void Start () {
        player = GameObject.Find("plot");
	}
	void Update () {

	}
}
