using UnityEngine; public class RiverControl : MonoBehaviour {}
