using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Text snippets of one language, read from Resources/languages/&lt;Language&gt;.txt with one
/// "key=text" a line. A language without a file falls back to English; an unknown key comes back
/// unchanged.
/// </summary>
public class LanguageManager
{
	private static Dictionary<string, string> snippets;
	
	public static void Load(SystemLanguage language)
	{
		TextAsset file = Resources.Load("languages/" + language) as TextAsset;
		if(file == null)
		{
			file = Resources.Load("languages/" + SystemLanguage.English) as TextAsset;
		}
		snippets = new Dictionary<string, string>();
		foreach(string line in file.text.Split('\n'))
		{
			int separator = line.IndexOf('=');
			if(separator > 0)
			{
				snippets[line.Substring(0, separator).Trim()] = line.Substring(separator + 1).Trim();
			}
		}
	}
	
	public static string GetSnippet(string key)
	{
		string snippet;
		return snippets.TryGetValue(key, out snippet) ? snippet : key;
	}
}
