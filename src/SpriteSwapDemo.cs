using UnityEngine;

public class SpriteSwapDemo : MonoBehaviour
{
	public string SpriteSheetName;
}
