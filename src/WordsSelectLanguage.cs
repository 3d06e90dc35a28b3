/*
 * Chooses a two-letter localization code and hands it to Words. In Awake the code comes from the
 * device language, unless a language other than System is picked in the scene. The static SetWords
 * then checks that code against the supported list and may switch to EN. Awake must run first,
 * because SetWords only logs an error while no instance exists.
 */
using System.Linq;
using UnityEngine;
using System.Collections.Generic;

public class WordsSelectLanguage : MonoBehaviour
{
	public enum Language
	{
		System,English, German, Italian,
		Spanish, Portuguese, Polish, French,
		Chinese, Japanese, Russian, Korean,
		Turkish, Indian , Danish, Norwegian,
        Macedonian, Faroese
	}
	
	const string MULTI = "MULTI";
		
	public Language SelectLanguage;
	
	/// <summary>
	/// Each Awake overwrites this, so the most recently awakened instance serves SetWords.
	/// </summary>
	private static WordsSelectLanguage single;
	private SystemLanguage deviceLanguage;
	/// <summary>
	/// Holds undefined when no mapping matches, for example for an unlisted device language.
	/// </summary>
	private string deviceLocalization = "undefined";
	
	private static Dictionary<string, int> ed;
	
	private void Awake()
	{	
		single = this;
		deviceLanguage = Application.systemLanguage;
		// A language chosen in the scene wins over the device's.
		deviceLocalization = SelectLanguage == Language.System
			? ConvertToLocalizationFromLanguage(deviceLanguage)
			: ConverToSelectedLocalization(SelectLanguage.ToString());
		print(deviceLocalization);
		
		// Words receives the code here without checking support, even when it is undefined. Only a
		// later SetWords call applies the supported-language check.
		Words.SetLocalization(deviceLocalization);
	}
	
	public static void SetWords(string[] supportedLanguage)
	{
		if(single == null)
		{
			Debug.LogError("Add a script \"WordsSelectLanguage.cs\" in start scene!");
			return;
		}
		
		single._SetWords(supportedLanguage);
	}
	
	private void _SetWords(string[] supportedLanguage)
	{
		// Example: a German device gives DE. With a supported list of EN and RU, DE is absent, so
		// EN is set. With an empty list nothing is called, and the code from Awake stays.
		if(BuildSupportLocalization(deviceLocalization, supportedLanguage))
			Words.SetLocalization(deviceLocalization);
		else if(supportedLanguage.Length > 0)
			Words.SetLocalization("EN");
			
	}
	
	private bool BuildSupportLocalization(string nLocalization, string[] nSupportedLocalization)
	{
		// The comparison is an exact, case-sensitive string match, so "de" does not match "DE".
		return nSupportedLocalization.Any(tBuildLocalization => nLocalization == tBuildLocalization);
	}
	
	private string ConvertToLocalizationFromLanguage(SystemLanguage sLanguage)
	{
		switch(sLanguage)
		{
		case SystemLanguage.English: return "EN";
		case SystemLanguage.German: return "DE";
		case SystemLanguage.Italian: return "IT";
		case SystemLanguage.Spanish: return "ES";
		case SystemLanguage.Portuguese: return "PT";
		case SystemLanguage.Polish: return "PL";
		case SystemLanguage.French: return "FR";
		case SystemLanguage.Chinese: return "ZH";
		case SystemLanguage.Japanese: return "JA";
		case SystemLanguage.Russian: return "RU";
		case SystemLanguage.Korean: return "KO";
		case SystemLanguage.Turkish: return "TR";
		case SystemLanguage.Danish: return "DA";
		case SystemLanguage.Norwegian: return "NB";
		// The general, simplified and traditional Chinese values all map to ZH.
		case SystemLanguage.ChineseSimplified: return "ZH";
		case SystemLanguage.ChineseTraditional: return "ZH";
		default: return "undefined";
		}
	}
	
	/// <summary>
	/// Matches the enum name as text. System, Indian, Macedonian and Faroese have no case, so they
	/// fall to undefined.
	/// </summary>
	private string ConverToSelectedLocalization(string language)
	{
		switch(language)
		{
		case "English": return "EN";
		case "German": return "DE";
		case "Italian": return "IT";
		case "Spanish": return "ES";
		case "Portuguese": return "PT";
		case "Polish": return "PL";
		case "French": return "FR";
		case "Chinese": return "ZH";
		case "Japanese": return "JA";
		case "Russian": return "RU";
		case "Korean": return "KO";
		case "Turkish": return "TR";
		case "Danish": return "DA";
		case "Norwegian": return "NB";
		default: return "undefined";
		}
	}
}
