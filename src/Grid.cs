using UnityEngine;

/// <summary>
/// Static locator of the managers on the persistent "Managers" object. The fields are filled the
/// first time Grid is used, which is after the root scene's objects exist and before any Awake
/// reads them.
/// </summary>
public static class Grid
{
	public static AccountManager account;
	public static CloudSyncManager cloudSyncManager;
	public static GameManager gameManager;
	public static SoundManager soundManager;
	public static LanguageController languageController;

	static Grid()
	{
		Find();
	}

	/// <summary>
	/// Looks the managers up on the "Managers" object again.
	/// </summary>
	public static void Find()
	{
		GameObject managers = GameObject.Find("Managers");
		account = managers.GetComponent<AccountManager>();
		cloudSyncManager = managers.GetComponent<CloudSyncManager>();
		gameManager = managers.GetComponent<GameManager>();
		soundManager = managers.GetComponent<SoundManager>();
		languageController = managers.GetComponent<LanguageController>();
	}
}
