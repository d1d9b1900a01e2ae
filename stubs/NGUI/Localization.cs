// Small working replacement of the UI widget kit (NGUI Localization, UILocalize), written from its callers.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// Texts by key in the chosen language, read from Resources/Localization (CSV: a header "KEY,English,...",
/// then one line per key; quoted fields may hold commas, "" and line breaks; \n in a text is a line break).
/// </summary>
public static class Localization
{
	/// <summary>Raised after the language changes.</summary>
	internal static event Action onLocalize;

	static string[] mLanguages;
	static Dictionary<string, string[]> mTexts;

	public static string[] knownLanguages { get { Load(); return mLanguages; } }

	/// <summary>The chosen language, kept in PlayerPrefs "Language"; the first one until one is chosen.</summary>
	public static string language
	{
		get
		{
			Load();
			string l = PlayerPrefs.GetString("Language", mLanguages[0]);
			return Array.IndexOf(mLanguages, l) < 0 ? mLanguages[0] : l;
		}
		set
		{
			Load();
			if (Array.IndexOf(mLanguages, value) < 0 || value == language) return;
			PlayerPrefs.SetString("Language", value);
			if (onLocalize != null) onLocalize();
		}
	}

	/// <summary>The key's text in the current language, else the key itself.</summary>
	public static string Get(string key)
	{
		int col = Array.IndexOf(knownLanguages, language);
		string[] row;
		return key != null && mTexts.TryGetValue(key, out row) && col < row.Length && row[col] != "" ? row[col] : key;
	}

	static void Load()
	{
		if (mLanguages != null) return;
		mTexts = new Dictionary<string, string[]>();
		var asset = Resources.Load("Localization", typeof(TextAsset)) as TextAsset;
		List<List<string>> rows = asset != null ? ReadCsv(asset.text) : new List<List<string>>();
		mLanguages = rows.Count > 0 && rows[0].Count > 1 ? rows[0].GetRange(1, rows[0].Count - 1).ToArray() : new[] { "English" };
		for (int i = 1; i < rows.Count; i++)
			if (rows[i][0] != "") mTexts[rows[i][0]] = rows[i].GetRange(1, rows[i].Count - 1).ConvertAll(s => s.Replace("\\n", "\n")).ToArray();
	}

	static List<List<string>> ReadCsv(string s)
	{
		var rows = new List<List<string>>();
		var row = new List<string>();
		var f = new StringBuilder();
		bool quoted = false;
		for (int i = 0; i <= s.Length; i++)
		{
			char c = i < s.Length ? s[i] : '\n';
			if (quoted)
			{
				if (c != '"') f.Append(c);
				else if (i + 1 < s.Length && s[i + 1] == '"') f.Append(s[++i]);
				else quoted = false;
			}
			else if (c == '"') quoted = true;
			else if (c == ',' || c == '\n')
			{
				row.Add(f.ToString());
				f.Clear();
				if (c == '\n') { if (row.Count > 1 || row[0] != "") rows.Add(row); row = new List<string>(); }
			}
			else if (c != '\r' && c != '\uFEFF') f.Append(c);
		}
		return rows;
	}
}

/// <summary>Shows the text of key on this object's label, now and whenever the language changes.</summary>
public class UILocalize : MonoBehaviour
{
	public string key;

	protected virtual void OnEnable()
	{
		Localization.onLocalize += OnLocalize;
		OnLocalize();
	}

	protected virtual void OnDisable() { Localization.onLocalize -= OnLocalize; }

	void OnLocalize()
	{
		UILabel label = GetComponent<UILabel>();
		if (label != null && !string.IsNullOrEmpty(key)) label.text = Localization.Get(key);
	}
}
