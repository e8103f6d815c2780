using UnityEngine;

/// <summary>
/// Static locator of the managers on the persistent "Managers" object. The fields are filled the
/// first time Grid is used, which is after the root scene's objects exist and before any Awake
/// reads them.
/// </summary>
public static class Grid
{
	public static AccountManager account;
	public static SoundManager soundManager;
	public static CoinManager coinManager;
	public static RewardsManager rewardsManager;
	public static AchievementReporter achievementReporter;
	public static ModalManager modalManager;
	public static GameManager gameManager;
	public static PowerupManager powerupManager;
	public static LanguageController languageController;
	public static DailyRewardManager dailyRewardManager;
	public static ReviewHandler reviewHandler;
	public static ShopManager shopManager;
	public static CloudSyncManager cloudSyncManager;
	public static GrantPermissionManager grantPermissionManager;
	public static InitialRewardManager initialRewardManager;
	public static PrizeManager prizeManager;
	public static Spinner spinner;
	public static PiggyBankTimer piggyBankTimer;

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
		soundManager = managers.GetComponent<SoundManager>();
		coinManager = managers.GetComponent<CoinManager>();
		rewardsManager = managers.GetComponent<RewardsManager>();
		achievementReporter = managers.GetComponent<AchievementReporter>();
		modalManager = managers.GetComponentInChildren<ModalManager>();
		gameManager = managers.GetComponent<GameManager>();
		powerupManager = managers.GetComponent<PowerupManager>();
		languageController = managers.GetComponent<LanguageController>();
		dailyRewardManager = managers.GetComponent<DailyRewardManager>();
		reviewHandler = managers.GetComponent<ReviewHandler>();
		shopManager = managers.GetComponent<ShopManager>();
		cloudSyncManager = managers.GetComponent<CloudSyncManager>();
		grantPermissionManager = managers.GetComponent<GrantPermissionManager>();
		initialRewardManager = managers.GetComponent<InitialRewardManager>();
		prizeManager = managers.GetComponent<PrizeManager>();
		spinner = managers.GetComponentInChildren<Spinner>(true);
		piggyBankTimer = managers.GetComponent<PiggyBankTimer>();
	}
}
