using UnityEngine;

public class Interface : MonoBehaviour
{
	public int levelCoins, levelGems, koko, consNum;
	public string[] coins = new string[150];
}
