// Stand-in for PlayerPrefsX: int arrays kept in PlayerPrefs as comma-separated text; a missing key
// reads as null.
using System;
using UnityEngine;

public static class PlayerPrefsX
{
	public static bool SetIntArray(string key, int[] intArray)
	{
		PlayerPrefs.SetString(key, string.Join(",", intArray));
		return true;
	}

	public static int[] GetIntArray(string key)
	{
		if (!PlayerPrefs.HasKey(key)) return null;
		var text = PlayerPrefs.GetString(key);
		return text.Length == 0 ? new int[0] : Array.ConvertAll(text.Split(','), int.Parse);
	}
}
