// Stand-in for NGUI 2.x Localization: strings from the TextAsset Resources/Localization ("key = value" lines).
using System.Collections.Generic;
using UnityEngine;

public class Localization
{
	static Localization mInstance;
	Dictionary<string, string> mDictionary = new Dictionary<string, string>();

	public static Localization instance
	{
		get
		{
			if (mInstance == null) mInstance = new Localization();
			return mInstance;
		}
	}

	// Lines "key = value"; '#' starts a comment line; "\n" in a value is a line break.
	Localization()
	{
		TextAsset asset = Resources.Load("Localization") as TextAsset;
		if (asset == null || asset.text == null) return;
		foreach (string raw in asset.text.Split('\n'))
		{
			string line = raw.Trim();
			int eq = line.IndexOf('=');
			if (line.Length == 0 || line[0] == '#' || eq <= 0) continue;
			mDictionary[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim().Replace("\\n", "\n");
		}
	}

	// The text for key, or the key itself when there is none.
	public string Get(string key)
	{
		string value;
		return (key != null && mDictionary.TryGetValue(key, out value)) ? value : key;
	}
}
