/*
 * Fills a list of UI Text fields with strings from the language controller. It does this once on
 * Start and again on each language change, then notifies the OnLocalizeText listeners.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class Localizer : MonoBehaviour
{
	public List<LocaliziationPair> localizationPairs;

	private Action _onLocalizeText;
	public event Action OnLocalizeText
	{
		add 
		{
			// Removing before adding keeps each handler subscribed at most once, so adding it
			// again does not make it run twice.
			_onLocalizeText -= value;
			_onLocalizeText += value;		
		}
		remove 
		{
			_onLocalizeText -= value;
		}
	}

	// Use this for initialization
	void Start ()
	{
		Grid.languageController.ChangeLanguage += Localize;
		Localize();
    }

    public void Localize()
    {
		foreach (LocaliziationPair pair in localizationPairs) 
		{
			if (pair == null) {
				continue;
			}

			String localizedString = Grid.languageController.GetText(pair.key);

			// An entry whose key has no text, or which has no Text target, is skipped and keeps
			// its current text.
			if (localizedString != null && pair.localizedText != null)
			{
				if (pair.isAllCaps)
				{
					localizedString = localizedString.ToUpper();
				}
                pair.localizedText.text = localizedString;
			}
		}

 		if (_onLocalizeText != null) 
		{	
            _onLocalizeText();
        }
    }

	[Serializable]
    public class LocaliziationPair
    {
        public Text localizedText;
        public string key;
        public bool isAllCaps;
    }
}
