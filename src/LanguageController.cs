using UnityEngine;
using System;
using System.Collections.Generic;
using MiniJSON;

/// <summary>
/// Gives the text of a key in the chosen language, read from Resources/Languages/&lt;language&gt;.
/// The choice is kept in PlayerData; ChangeLanguage is raised whenever the texts change.
/// </summary>
public class LanguageController : MonoBehaviour
{
	public event Action ChangeLanguage;

	private SupportedLanguages _language;
	private Dictionary<string, object> _texts = new Dictionary<string, object>();

	public SupportedLanguages Language
	{
		get { return _language; }
		set
		{
			AccountManager.Instance.SaveData.LanguageSetting = (int)value;
			Load(value);
		}
	}

	void Awake()
	{
		Load(SupportedLanguages.English);
	}

	void OnEnable()
	{
		EventManager.Instance.AddListener<OnSyncManagerInitEvent>(OnSyncManagerInit);
	}

	void OnDisable()
	{
		EventManager.Instance.RemoveListener<OnSyncManagerInitEvent>(OnSyncManagerInit);
	}

	void OnSyncManagerInit(OnSyncManagerInitEvent e)
	{
		Load((SupportedLanguages)AccountManager.Instance.SaveData.LanguageSetting);
	}

	void Load(SupportedLanguages language)
	{
		_language = language;
		TextAsset file = Resources.Load<TextAsset>("Languages/" + language);
		_texts = file == null ? new Dictionary<string, object>() : Json.Deserialize(file.text) as Dictionary<string, object>;
		if (ChangeLanguage != null)
		{
			ChangeLanguage();
		}
	}

	/// <summary>
	/// Null when the language has no text for the key.
	/// </summary>
	public string GetText(string key)
	{
		object text;
		return key != null && _texts.TryGetValue(key, out text) ? (string)text : null;
	}
}
