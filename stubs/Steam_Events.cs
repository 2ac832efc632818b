// Stands in for Steam's achievements and stats (no Steamworks package is served here): keeps what
// is unlocked and set in this run, logs each unlock, and GetStats returns what was set (0 before).
using System.Collections.Generic;
using UnityEngine;

public static class Steam_Events
{
	static readonly HashSet<string> unlocked = new HashSet<string>();
	static readonly Dictionary<string, float> stats = new Dictionary<string, float>();

	public static void UnlockAchive(string id)
	{
		if (unlocked.Add(id))
		{
			Debug.Log("Achievement unlocked: " + id);
		}
	}

	public static float GetStats(string id)
	{
		return stats.TryGetValue(id, out float value) ? value : 0f;
	}

	/// <summary>store: send the stats to the server at once; nothing is sent here.</summary>
	public static void SetStats(string id, float value, bool store)
	{
		stats[id] = value;
	}

	/// <summary>Host call: whether the achievement was unlocked in this run.</summary>
	public static bool IsUnlocked(string id)
	{
		return unlocked.Contains(id);
	}

	internal static void Reset()
	{
		unlocked.Clear();
		stats.Clear();
	}
}
