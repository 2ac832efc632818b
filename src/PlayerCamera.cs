using UnityEngine;

public class PlayerCamera : MonoBehaviour
{
	public bool buttonCd, doNotReload, fata, nightTIme;
	public float customForce, lookModifier, minX, maxX, minY, playerXmin;
	public string customNext;
	public Material shd;
	public int showMenu;
	public void Fade(int dir) { }
	public void MapCamera(bool right) { }
	public void Reload(bool flag) { }
}
