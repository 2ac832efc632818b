/*
 * Holds key bindings as parallel arrays, action[i] naming what keys[i] triggers, and saves or
 * restores them in PlayerPrefs under "key0", "key1" and so on.
 */
using UnityEngine;

public static class CustomInput {
	public static string[] action = new string[]{
		"Up",
		"Down/Sit",
		"Left",
		"Right",
		"Run",
		"Attack",
		"Use Consumables",
		"Menu",
		"Jump",
		"Use Item"
	};

	public static KeyCode[] keys = new KeyCode[] { KeyCode.W, KeyCode.S, KeyCode.A, KeyCode.D, KeyCode.LeftShift, KeyCode.J, KeyCode.L, KeyCode.Escape, KeyCode.K, KeyCode.I};

	public static void Redefine() {
		for(int i = 0; i < keys.Length; i++) {
			PlayerPrefs.SetString ("key" + System.Convert.ToString (i), System.Convert.ToString (keys [i]));
		}
	}

	public static void ReadData() {
		for(int i = 0; i < keys.Length; i++) {
			// An unsaved entry reads as empty and keeps its default key; a stored name that isn't
			// a KeyCode makes Enum.Parse throw.
			if (PlayerPrefs.GetString ("key" + System.Convert.ToString (i)) != string.Empty) {
				keys [i] = (KeyCode)System.Enum.Parse (typeof(KeyCode), PlayerPrefs.GetString ("key" + System.Convert.ToString (i)));
			}
		}
	}

	/// <summary>
	/// Zero counts as positive: NumberType(0) returns 1.
	/// </summary>
	public static int NumberType(int number) {
		if (number < 0) {
			return -1;
		}
		return 1;
	}
}
