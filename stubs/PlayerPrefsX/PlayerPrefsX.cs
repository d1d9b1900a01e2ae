// Small working replacement for the PlayerPrefsX helper, written from its callers: a string array kept as one JSON text on PlayerPrefs.
using System.Text.Json;
using UnityEngine;

public static class PlayerPrefsX
{
    public static void SetStringArray(string key, string[] stringArray) { PlayerPrefs.SetString(key, JsonSerializer.Serialize(stringArray)); }

    /// <summary>An empty array when nothing is stored under the key.</summary>
    public static string[] GetStringArray(string key)
    {
        if (!PlayerPrefs.HasKey(key)) return new string[0];
        try { return JsonSerializer.Deserialize<string[]>(PlayerPrefs.GetString(key)) ?? new string[0]; }
        catch (JsonException) { return new string[0]; }
    }
}
