using UnityEngine;

/// <summary>
/// Lists the supported languages; choosing one changes the game's language and closes the modal.
/// </summary>
public class LanguageModal : BaseModal
{
	public void SelectLanguage(int language)
	{
		Grid.languageController.Language = (SupportedLanguages)language;
		Close();
	}
}
