/*
 * Switches I2 Localization between English and German. Each option's enum goes through
 * LanguageEnumToLanguageIdentifier to a language name that is assigned to
 * LocalizationManager.CurrentLanguage. The initial selection looks up the current language's
 * position in languageOptions.
 */
using UnityEngine;
using I2.Loc;

using System.Collections.Generic;

public class LanguageDataController : DataController {
	/// <summary>
	/// Order must follow the circler's options, since reactToSelection indexes this list with the
	/// selection index.
	/// </summary>
	public List<RailsLanguage> languageOptions = new List<RailsLanguage>();

	/// <summary>
	/// getInitialSelection and ForceLanguageUpdate compare CurrentLanguage against these exact
	/// strings.
	/// </summary>
	const string english = "English (United States)";
	const string german = "German (Germany)";

	public override void reactToSelection (Localize selection, int selectionIndex)
	{
		string newLanguage = LanguageEnumToLanguageIdentifier(languageOptions[selectionIndex]);
		LocalizationManager.CurrentLanguage = newLanguage;
	}


	public override int getInitialSelection ()
	{
		// Any language other than German maps to the English entry; IndexOf returns -1 if that
		// enum value is missing from the list.
		if (LocalizationManager.CurrentLanguage == english)
			return languageOptions.IndexOf(RailsLanguage.English);
		else if (LocalizationManager.CurrentLanguage == german)
			return languageOptions.IndexOf(RailsLanguage.German);
		else
			return languageOptions.IndexOf(RailsLanguage.English);
	}

	public static string LanguageEnumToLanguageIdentifier(RailsLanguage Language)
	{
		switch (Language)
		{
		case RailsLanguage.English:
			return english;
		case RailsLanguage.German:
			return german;
		// Enum values other than the two handled ones resolve to English.
		default:
			return english;
		}
	}

	/// <summary>
	/// Assigns the other language and then the current one again, so the final language is
	/// unchanged but CurrentLanguage is set twice.
	/// </summary>
	public static void ForceLanguageUpdate()
	{
		string currentLanguage = LocalizationManager.CurrentLanguage;
		string otherLanguage;
		if (currentLanguage == english)
			otherLanguage = german;
		else
			otherLanguage = english;
		
		LocalizationManager.CurrentLanguage = otherLanguage;
		LocalizationManager.CurrentLanguage = currentLanguage;
	}


	internal override void CustomStart()
	{
		//Nothing to do
	}
}
