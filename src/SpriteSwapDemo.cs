using UnityEngine;

/// <summary>
/// Draws the object with the sprites of the sheet named SpriteSheetName: whenever the renderer's
/// sprite (set by the animation) is not the sheet's, it is swapped for the sprite of the same name
/// in the sheet, Resources/(sheet)/(sprite name).
/// </summary>
public class SpriteSwapDemo : MonoBehaviour
{
	public string SpriteSheetName;
	Sprite swapped;

	void LateUpdate()
	{
		SpriteRenderer sr = GetComponent<SpriteRenderer>();
		if (sr.sprite != swapped)
		{
			swapped = Resources.Load<Sprite>(SpriteSheetName + "/" + sr.sprite.name);
			sr.sprite = swapped;
		}
	}
}
