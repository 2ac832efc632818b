using System;
using UnityEngine;

/// <summary>
/// The level HUD on the player: hit points, coins and gems against the level's totals, and the
/// consumable with its charges. It also keeps the names of the level coins picked up (coins[0]
/// to coins[koko-1]), which GameLogic saves at the exit.
/// </summary>
public class Interface : MonoBehaviour
{
	/// <summary>
	/// The scene sets the coins and gems that appear later (a treasure's rain, the river's);
	/// Start adds those the level places, tagged "coin" and "gem".
	/// </summary>
	public int levelCoins, levelGems;

	public int koko, consNum;

	public string[] coins = new string[150];

	public GUISkin skin;

	private HitPoints hp;

	private Consumables cons;

	private Texture2D coin;

	private Texture2D gem;

	private void Start()
	{
		// On the river the HUD may sit above the hero that holds the hit points (River reads it
		// with GetComponentInParent).
		hp = GetComponentInChildren<HitPoints>();
		cons = GetComponent<Consumables>();
		consNum = PlayerPrefs.GetInt("cons");
		coin = Resources.Load<Texture2D>("effects/coins/coin_text");
		gem = Resources.Load<Texture2D>("interface/gem");
		levelCoins += GameObject.FindGameObjectsWithTag("coin").Length;
		levelGems += GameObject.FindGameObjectsWithTag("gem").Length;
	}

	private void OnGUI()
	{
		// One bar segment of 30 px per hit point.
		GUI.Box(new Rect(20f, 20f, hp.maxHP * 30f, 27f), string.Empty, skin.customStyles[2]);
		GUI.Box(new Rect(20f, 20f, hp.currentHP * 30f, 27f), string.Empty, skin.customStyles[4]);
		GUI.DrawTexture(new Rect(20f, 56f, 32f, 32f), coin);
		GUI.Label(new Rect(60f, 57f, 120f, 64f), Convert.ToString(hp.coins) + "/" + Convert.ToString(levelCoins), skin.label);
		GUI.DrawTexture(new Rect(20f, 96f, 32f, 32f), gem);
		GUI.Label(new Rect(60f, 97f, 120f, 64f), Convert.ToString(hp.gem) + "/" + Convert.ToString(levelGems), skin.label);
		// A cart or the river hero carries no consumable.
		if (cons != null && consNum != 0)
		{
			GUI.Box(new Rect(20f, 136f, 64f, 64f), cons.icons[consNum], skin.customStyles[1]);
			GUI.Label(new Rect(90f, 152f, 64f, 64f), Convert.ToString(cons.amount), skin.label);
		}
	}
}
