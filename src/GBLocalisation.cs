using System.Collections.Generic;
using System.Xml;
using UnityEngine;

/// <summary>
/// The gui's string tables, one XML file per language under common/localisation, named after
/// LanguageFileNames. A language without its own file uses the English one.
/// </summary>
public class GBLocalisation
{
	public enum languages
	{
		english,
		french,
		german,
		italian,
		japanese,
		portuguese,
		russian,
		spanish
	};

	public static int maxLanguages = 8;

	// per language multipliers of the main font line height and of the help and message box line spacing
	public static float[] scaleMainFont = { 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f };
	public static float[] scaleOffsetBetweenYHelp = { 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f };
	public static float[] scaleOffsetBetweenYMsgBox = { 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f };

	const string resourcePath = "common/localisation/";

	// file names by language index; upper cased they are also the keys of the language names
	public string[] LanguageFileNames = { "english", "french", "german", "italian", "japanese", "portuguese", "russian", "spanish" };

	// per language frames of the "title" and "vs" animations
	public int[] TitleFrame = { 0, 0, 0, 0, 0, 0, 0, 0 };
	public int[] LanguageVsFrame = { 0, 0, 0, 0, 0, 0, 0, 0 };

	private GBGuiManager guiManager;
	private Dictionary<string, string> strings = new Dictionary<string, string>();
	private int currentLanguageIndex = 0;

	public GBLocalisation(GBGuiManager guiManager)
	{
		this.guiManager = guiManager;
		guiManager.localisation = this;
	}

	public int CurrentLanguageIndex
	{
		get { return currentLanguageIndex; }
	}

	/// <summary>
	/// Loads the string table of the language and has the gui manager put the texts of every
	/// menu into it: PreLanguageChange reads them back to ids with the old table,
	/// LanguageChanged localises them again with the new one.
	/// </summary>
	public void Load(int languageIndex)
	{
		guiManager.PreLanguageChange();

		TextAsset xmlFile = GBUtils.LoadTextFile(resourcePath + LanguageFileNames[languageIndex]);
		if (xmlFile == null)
			xmlFile = GBUtils.LoadTextFile(resourcePath + LanguageFileNames[(int)languages.english]);

		// <strings><string id="PLAY">Play</string>...</strings>
		strings.Clear();
		if (xmlFile != null)
		{
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(xmlFile.text);
			foreach (XmlNode node in doc.DocumentElement.ChildNodes)
			{
				if (node.Attributes != null && node.Attributes["id"] != null)
					strings[node.Attributes["id"].Value] = node.InnerText;
			}
		}

		currentLanguageIndex = languageIndex;
		guiManager.LanguageChanged();
	}

	// the text of a string id; an empty id, or one the table lacks, is returned as it is
	public string Localise(string id)
	{
		string text;
		if (!string.IsNullOrEmpty(id) && strings.TryGetValue(id, out text))
			return text;

		return id;
	}

	// the id of a localised text; a text the table lacks, e.g. a score, is returned as it is
	public string UnLocalise(string text)
	{
		foreach (KeyValuePair<string, string> entry in strings)
		{
			if (entry.Value == text)
				return entry.Key;
		}

		return text;
	}

	// the language's ending of the font file names, e.g. fonts/main_en
	public static string GetLanguageFontPostFix(int languageIndex)
	{
		if (languageIndex == (int)languages.japanese)
			return "ja";

		return "en";
	}

	// the language index for the device's language, whose name the languages enum repeats in lower case; any other language gives English
	public static int GetLanguageIndexFromSystemLanguage(SystemLanguage systemLanguage)
	{
		string name = systemLanguage.ToString().ToLower();
		for (int i = 0; i < maxLanguages; i++)
		{
			if (((languages)i).ToString() == name)
				return i;
		}

		return (int)languages.english;
	}
}
