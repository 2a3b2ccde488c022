// Small stand-in for PlayerPrefsX: int and bool arrays kept as PlayerPrefs strings; a key never set gives an empty array.
using System;
using System.Linq;
using UnityEngine;

public static class PlayerPrefsX
{
	public static int[] GetIntArray(string key)
	{
		string saved = PlayerPrefs.GetString(key);
		return saved == "" ? new int[0] : saved.Split(',').Select(int.Parse).ToArray();
	}

	public static void SetIntArray(string key, int[] values) => PlayerPrefs.SetString(key, string.Join(",", values));

	public static bool[] GetBoolArray(string key) => Array.ConvertAll(GetIntArray(key), v => v == 1);

	public static void SetBoolArray(string key, bool[] values) => SetIntArray(key, Array.ConvertAll(values, v => v ? 1 : 0));
}
