using UnityEngine;

public class MineCartScript : MonoBehaviour {

private PlayerCamera cam; 
public GameObject target;

 // Use this for initialization
 void Start () {
     cam = GetComponent<PlayerCamera>();       
}
 
 // Update is called once per frame
 void Update () {
if (target!=null)
         {
            // Once the target passes x 148, the camera's minY is raised to 1.54 and never lowered
            // again by this script.
            if (target.transform.position.x>148)
            {
                cam.minY = 1.54f;
            }
        }
}
}
