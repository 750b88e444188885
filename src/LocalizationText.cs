/*
 * A lazily created singleton picks Chinese when the system language is Chinese or
 * ChineseSimplified, and English otherwise. For English every lookup returns the caller's original
 * text. For Chinese the key table is loaded on the first lookup and cached.
 */
using System.Collections.Generic;
using UnityEngine;

// The game's language and its key-to-text table; labels are authored in English.
public class LocalizationText
{
	public enum GameLanguage
	{
		Language_EN,
		Language_CN,
	}

	private static LocalizationText s_instance;
	private Dictionary<string, string> m_texts;

	public static LocalizationText Instance
	{
		get
		{
			if (s_instance == null)
			{
				s_instance = new LocalizationText();
			}
			return s_instance;
		}
	}

	public GameLanguage CurLanguage
	{ get; set; }

	private LocalizationText()
	{
		bool chinese = Application.systemLanguage == SystemLanguage.Chinese || Application.systemLanguage == SystemLanguage.ChineseSimplified;
		CurLanguage = chinese ? GameLanguage.Language_CN : GameLanguage.Language_EN;
	}

	// The table for the current language is a text resource of "key=text" lines.
	public string GetLocalizeTextByKey(string key, string original)
	{
		if (CurLanguage == GameLanguage.Language_EN || string.IsNullOrEmpty(key))
		{
			return original;
		}

		if (m_texts == null)
		{
			m_texts = new Dictionary<string, string>();
			// Loads the resource at Localization/ followed by the enum name, for example
			// Localization/Language_CN.
			TextAsset table = Resources.Load("Localization/" + CurLanguage.ToString(), typeof(TextAsset)) as TextAsset;
			if (table != null && table.text != null)
			{
				foreach (string line in table.text.Split('\n'))
				{
					int split = line.IndexOf('=');
					// A split index above 0 skips lines that have no '=' or that start with one;
					// "a=b=c" yields key a with text "b=c".
					if (split > 0)
					{
						// A literal backslash-n in the file becomes a real newline, and a later
						// duplicate key overwrites an earlier one.
						m_texts[line.Substring(0, split).Trim()] = line.Substring(split + 1).Trim().Replace("\\n", "\n");
					}
				}
			}
		}

		string text;
		// Keys missing from the table fall back to the original text.
		return m_texts.TryGetValue(key, out text) ? text : original;
	}
}
