// Stand-in for the NGUI plug-in's Localization: the scene's string table. Each language is a
// TextAsset named after the language, holding "key = value" lines ("\n" in a value is a line break;
// blank lines and lines starting with "//" are skipped). The chosen language is kept in PlayerPrefs
// under "Language"; without one the first language is used. Get returns the key itself when the
// language has no value for it (or there are no languages).
using System.Collections.Generic;
using UnityEngine;

public class Localization : MonoBehaviour
{
	static Localization mInstance;

	public TextAsset[] languages;

	string mLanguage;
	Dictionary<string, string> mValues = new Dictionary<string, string>();

	/// <summary>The scene's Localization, or a new one on its own (kept) object when the scene has none.</summary>
	public static Localization instance
	{
		get
		{
			if (mInstance == null)
			{
				mInstance = (Localization)FindObjectOfType(typeof(Localization));
				if (mInstance == null)
				{
					GameObject go = new GameObject("_Localization");
					DontDestroyOnLoad(go);
					mInstance = go.AddComponent<Localization>();
				}
			}
			return mInstance;
		}
	}

	void Awake()
	{
		if (mInstance == null)
			mInstance = this;
	}

	public string currentLanguage
	{
		get
		{
			if (mLanguage == null)
			{
				string saved = PlayerPrefs.GetString("Language");
				Load(string.IsNullOrEmpty(saved) && languages != null && languages.Length > 0 && languages[0] != null ? languages[0].name : saved);
			}
			return mLanguage;
		}
		set
		{
			if (Load(value))
				PlayerPrefs.SetString("Language", value);
		}
	}

	public string Get(string key)
	{
		string language = currentLanguage;
		string value;
		return language != null && mValues.TryGetValue(key, out value) ? value : key;
	}

	/// <summary>Reads the named language's lines into the table; false when no language has that name.</summary>
	bool Load(string language)
	{
		if (languages == null || string.IsNullOrEmpty(language))
			return false;
		foreach (TextAsset asset in languages)
		{
			if (asset == null || asset.name != language)
				continue;
			mValues.Clear();
			foreach (string raw in asset.text.Split('\n'))
			{
				string line = raw.Trim();
				int eq = line.IndexOf('=');
				if (line.Length == 0 || line.StartsWith("//") || eq < 0)
					continue;
				mValues[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim().Replace("\\n", "\n");
			}
			mLanguage = language;
			return true;
		}
		return false;
	}
}
