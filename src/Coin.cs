using UnityEngine;

/// <summary>
/// A coin or gem pickup (tag "coin" or "gem"). One dropped by a treasure (parentName set) is
/// counted for that treasure in GameData; a level coin is recorded by its name in the player's
/// Interface.
/// </summary>
public class Coin : MonoBehaviour
{
	public string parentName;

	/// <summary>
	/// A coin thrown out in a cutscene: no one picks it up.
	/// </summary>
	public bool zaebumba;

	public AudioClip sound;

	private bool faded;

	/// <summary>
	/// Shows a pickup already banked on an earlier run. Its treasure's count was credited to the
	/// player at the start, so taking it again adds nothing; it is still counted for the treasure,
	/// so the saved count keeps it.
	/// </summary>
	public void Fade()
	{
		faded = true;
		GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0.4f);
	}

	private void OnTriggerEnter2D(Collider2D collision)
	{
		if (collision.gameObject.tag == "player" && !zaebumba)
		{
			if (!faded)
			{
				if (gameObject.tag == "gem")
				{
					collision.gameObject.GetComponent<HitPoints>().gem++;
				}
				else
				{
					collision.gameObject.GetComponent<HitPoints>().coins++;
					if (collision.gameObject.GetComponent<HitPoints>().coinHeal == 1)
					{
						collision.gameObject.GetComponent<HitPoints>().Heal(1);
					}
				}
			}
			if (!string.IsNullOrEmpty(parentName))
			{
				GameData.WriteGem(parentName);
			}
			else if (gameObject.tag == "coin")
			{
				Interface hud = collision.gameObject.GetComponentInParent<Interface>();
				hud.coins[hud.koko++] = name;
			}
			CustomAudio.PlayClipAt(sound, transform.position, 1);
			Destroy(gameObject);
		}
	}
}
