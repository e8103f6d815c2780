/*
 * Shows the first-run coin reward. Start prepares the particle rewarder with the initial coin
 * amount, and localization fills that amount into the description. Confirm grants the reward once,
 * in the root scene, and the modal hides when the coin animation completes, or at once if the
 * reward was already claimed.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class InitialRewardModal : BaseModal
{
	public ParticleRewarder particleRewarder;
	public Transform particleRewarderOrigin;
	public Text welcomeText;
	public Text descriptionText;
	public Text descriptionHolder;
	public Text confirmText;
	public Localizer localizer;

	private void Start()
	{
		particleRewarder.spawnPoint = particleRewarderOrigin;

		// Setup Particle Rewarder
		GameRewardData rewardData = Grid.rewardsManager.GetGameRewardDataForKey("coins");
		GameRewardDataPair rewardPair = new GameRewardDataPair(rewardData, Grid.rewardsManager.initialCoinReward);
		particleRewarder.SetReward(rewardPair);

		// sets up localization for initial rewards
		localizer.OnLocalizeText += OnLocalizeText;
	}

	void OnLocalizeText ()
	{
		if (descriptionText != null)
		{
			// descriptionHolder keeps the template text, so each relocalization substitutes
			// afresh; for example a template of "Get %d coins" with a reward of 500 becomes "Get
			// 500 coins".
			string text = descriptionHolder.text;
			text = text.Replace ("%d", Grid.rewardsManager.initialCoinReward.ToString ());
			descriptionText.text = text;
		}
	}

	public override void Confirm()
	{
		base.Confirm();
		if (!Grid.rewardsManager.HasClaimedReward(RewardType.Initial_Reward))
		{
			string sceneName = SceneManager.GetActiveScene().name;
			if (sceneName == GameManager.ROOT_SCENE)
			{
				// Claiming before awarding marks the reward, so HasClaimedReward gates any later
				// Confirm; outside the root scene an unclaimed reward is left alone.
				Grid.rewardsManager.ClaimReward(RewardType.Initial_Reward);
				ShowReward();
			}
		}
		else
		{
			OnRewardFinished();
		}
	}

	// Custom Methods -------------------------------------------------------------------
	void ShowReward()
	{
		RewardData rewardData = Grid.rewardsManager.GetRewardData(RewardType.Initial_Reward);
		Grid.rewardsManager.AwardRewards(rewardData);
		particleRewarder.TriggerReward();
	}

	void OnRewardFinished()
	{
		Hide();
	}

	protected override void OnShowAnimation()
	{
		base.OnShowAnimation();
		// The listener lives only between the show and hide animations, and the starting coins are
		// read before any award so the animation counts up from the old balance.
		particleRewarder.didCompleteAnim.AddListener(OnRewardFinished);
		particleRewarder.SetStartingCoins(Grid.coinManager.Coins);
	}

	protected override void OnHideAnimation()
	{
		base.OnHideAnimation();
		particleRewarder.didCompleteAnim.RemoveListener(OnRewardFinished);
	}
}
