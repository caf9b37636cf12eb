// Stand-in for the PlayerPrefsX helper script, written from its callers: bools and arrays kept on
// PlayerPrefs. A missing key gives false or an empty array.
using System.Text.Json;
using UnityEngine;

public static class PlayerPrefsX
{
	public static void SetBool(string name, bool value) => PlayerPrefs.SetInt(name, value ? 1 : 0);
	public static bool GetBool(string name) => PlayerPrefs.GetInt(name) == 1;
	public static void SetIntArray(string key, int[] intArray) => PlayerPrefs.SetString(key, JsonSerializer.Serialize(intArray));
	public static int[] GetIntArray(string key) => PlayerPrefs.HasKey(key) ? JsonSerializer.Deserialize<int[]>(PlayerPrefs.GetString(key)) : new int[0];
	public static void SetStringArray(string key, string[] stringArray) => PlayerPrefs.SetString(key, JsonSerializer.Serialize(stringArray));
	public static string[] GetStringArray(string key) => PlayerPrefs.HasKey(key) ? JsonSerializer.Deserialize<string[]>(PlayerPrefs.GetString(key)) : new string[0];
}
