using UnityEngine;

public class DestroyAfterTime : MonoBehaviour 
{
	public float time;

	// Use this for initialization
	void Start () 
	{
		// A time of 0 destroys the object at the end of the current frame.
		Destroy(gameObject, time);
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
}
