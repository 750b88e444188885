/*
 * The zombie mode's UI words, read from a text resource of "key=value" lines (blank lines and
 * lines starting with '#' are skipped). GetWord returns the key itself when it has no word.
 */
using System.Collections.Generic;
using UnityEngine;

public class WordManager
{
	private Dictionary<string, string> m_words = new Dictionary<string, string>();

	public WordManager(string resource_name)
	{
		TextAsset asset = Resources.Load(resource_name, typeof(TextAsset)) as TextAsset;
		if (asset == null)
		{
			Debug.LogError(resource_name + " not exists");
			return;
		}
		foreach (string raw_line in asset.text.Split('\n'))
		{
			string line = raw_line.Trim();
			int separator = line.IndexOf('=');
			if (line.Length == 0 || line.StartsWith("#") || separator <= 0)
			{
				continue;
			}
			m_words[line.Substring(0, separator).Trim()] = line.Substring(separator + 1).Trim();
		}
	}

	public string GetWord(string key)
	{
		string word;
		return m_words.TryGetValue(key, out word) ? word : key;
	}
}
