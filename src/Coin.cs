using UnityEngine;

public class Coin : MonoBehaviour
{
	public string parentName;
	public bool zaebumba;
	public void Fade() { }
}
