/*
 * Connects settings controls to the sound manager, Facebook login state, purchase state and
 * language. The music and effects switches show 1 or 0 from sound state and send on only for
 * exactly 1. Choosing the daily reward closes the modal first. The reward is checked once the hide
 * animation ends, after sound settings are saved.
 */
using UnityEngine;
using Lanretor.Social;
using Facebook.Unity;
using UnityEngine.UI;
using System;

/// <summary>
/// Settings screen. Its controls refresh from saved data when it first opens once the account is
/// initialised, and each time the sync manager initialises or syncs user data.
/// </summary>
public class SettingsModal : BaseModal {

	public Switch musicSlider;
    public Switch sfxSlider;

	public Text playFabId;
	public Text applicationVersion;

	//Facebook
	public GameObject facebookLogoutButton;

	//Restore Purchases
	public GameObject removeAdsButton;
	public GameObject restorePurchasesButton;

	//Language
	public Localizer localizer;
	public Text selectedLanguageText;

	/// <summary>
	/// Set by ShowDailyReward and read once the hide animation ends.
	/// </summary>
	private bool willShowDailyReward;

	public GameObject cheatPanel;

	// Use this for initialization
	void Start () {

		// Login and logout each re-check whether the logout button should be shown.
		FacebookManager.Instance.LoggedInWithReadPermissions += OnFacebookLogIn;
		FacebookManager.Instance.LoggedOut += OnFacebookLogOut;

		localizer.OnLocalizeText += OnLocalizeText;

		applicationVersion.text = "";
		playFabId.text = "";

		EventManager.Instance.AddListener<OnSyncManagerInitEvent>(OnInitUserData);
		EventManager.Instance.AddListener<OnSyncManagerSyncEvent>(OnSyncUserData);

		// If the account isn't ready yet, the sync init event fills in the info later.
		if(AccountManager.Instance.IsInitialized){
			UpdateInfo();
		}
	}

	void OnLocalizeText(){
		if(selectedLanguageText != null){
			selectedLanguageText.text = Grid.languageController.Language.ToString().ToUpper();
		}
	}

	void OnDestroy(){

		EventManager.Instance.RemoveListener<OnSyncManagerInitEvent>(OnInitUserData);
		EventManager.Instance.RemoveListener<OnSyncManagerSyncEvent>(OnSyncUserData);
	}

	void UpdateInfo(){
		UpdatePlayFabID();
		ToggleSoundSettings();
		ToggleRestorePurchases();
		ToggleFacebookLogoutButton();
	}

	void OnInitUserData(OnSyncManagerInitEvent aEvent){
		UpdateInfo();
	}

	void OnSyncUserData(OnSyncManagerSyncEvent aEvent){
		UpdateInfo();
	}

	void ToggleSoundSettings(){
		// On maps to 1 and off to 0, the values Switch and ToggleMusic expect.
		musicSlider.Toggle(Grid.soundManager.IsMusicEnabled ? 1 : 0);
        sfxSlider.Toggle(Grid.soundManager.IsSoundEffectEnabled ? 1 : 0);
    }

	public void ToggleRestorePurchases(){
		// The remove-ads button shows only while no in-app purchase is recorded.
		removeAdsButton.SetActive(!AccountManager.Instance.SaveData.HasPurchasedInApp);
	}

	void UpdatePlayFabID(){
		playFabId.text = "";
	}

	void OnFacebookLogIn(FacebookManager facebookManager, IResult result){
		ToggleFacebookLogoutButton();
	}

	void OnFacebookLogOut(FacebookManager facebookManager){
		ToggleFacebookLogoutButton();
	}

	void ToggleFacebookLogoutButton(){
		facebookLogoutButton.SetActive(FacebookManager.Instance.IsLoggedIn);
	}

	public void ToggleMusic(float value){
		// Only exactly 1 counts as on; any other slider value turns music off.
		Grid.soundManager.ToggleMusic(value == 1);
	}

	public void ToggleSFX(float value){
		Grid.soundManager.ToggleSoundEffects(value == 1);
	}

	public void LogoutFromFacebook(){
		FacebookManager.Instance.LogOut();
	}

	public void OpenMoreGames(){
		string url = "https://play.google.com/store/apps/dev?id=DEVELOPER_ID&hl=en";

		Application.OpenURL(url);
	}

	public void PrivacyPolicy(){
		string url = "http://studio.example/privacy-policy/";
		Application.OpenURL(url);
	}

	public void ShowDailyReward(){
		willShowDailyReward = true;
		Close();
	}

	public void RestorePurchases(){
	}

	protected override void OnHideAnimation(){
		base.OnHideAnimation();
		Grid.soundManager.SaveData();

		if(willShowDailyReward){
			Grid.dailyRewardManager.CheckReward(true);
			// The flag is cleared after use so later closes don't repeat the check.
			willShowDailyReward = false;
		}
	}

	public void ShowCheatPanel(){
		// Only debug builds can toggle the cheat panel; in other builds the call does nothing.
		if(Debug.isDebugBuild){
			cheatPanel.SetActive(!cheatPanel.activeSelf);
		}
	}
}
