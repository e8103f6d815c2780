/*
 * Reward dialog: SetData fills the image, the text and the particle rewarder from one reward pair,
 * and Confirm then either plays the open animation for openable rewards or flies coin particles.
 * Buttons are disabled on confirm and enabled again when the show animation runs, and the modal
 * hides once the particles finish or the open sequence ends. Hiding sets the reset trigger so the
 * next showing starts closed.
 */
using UnityEngine;
using UnityEngine.UI;

public class RewardModal : BaseModal {

	public Text rewardReceived;
	public Text rewardReceivedHolder;
	public Image image;
	public GameObject particleEffect;
	ParticleSystem currentParticle;
	public Button closeButton;
	public Button confirmButton;
    public Button watchAdButton;

    public GameObject watchAdGroup;

	bool willOpenReward;

	public Transform particleRewarderOrigin;
	public ParticleRewarder particleRewarder;

	/// <summary>
	/// Points the rewarder at this modal's origin and hides the modal when its particle animation
	/// completes.
	/// </summary>
	void Start() {
		particleRewarder.spawnPoint = particleRewarderOrigin;
		particleRewarder.didCompleteAnim.AddListener(RewardFinished);
	}

	public void SetData(GameRewardDataPair rewardDataPair) {
		if (image != null) {
			image.sprite = rewardDataPair.gameReward.rewardSprite;
			image.SetNativeSize();
			image.transform.localScale = Vector3.one;
		}
		if (rewardReceived != null) {
			// The holder text is a template: with "You got %d %s", an amount of 50 and a coins
			// key, it reads "You got 50 " followed by the localized coins header.
			var rewardString = rewardReceivedHolder.text;
			rewardString = rewardString.Replace ("%d", rewardDataPair.amount.ToString ());
			var rewardType = string.Empty;
			// The key prefix is checked before the reward's type, and any other reward replaces %s
			// with an empty string.
			if (rewardDataPair.gameReward.key.StartsWith("coins")) {
				rewardType = Grid.languageController.GetText ("shop_header_coins");
			} else if (rewardDataPair.gameReward is PowerupRewardData) {
                var powerUpData = (PowerupRewardData) rewardDataPair.gameReward;
                rewardType = PAUtils.Instance.GetPowerupString(powerUpData.powerupType);
			} else if (rewardDataPair.gameReward is ChestRewardData) {
                var chestData = (ChestRewardData) rewardDataPair.gameReward;
                rewardType = PAUtils.Instance.GetChestString(chestData.chestType);
			}
			rewardString = rewardString.Replace("%s", rewardType);
			rewardReceived.text = rewardString;
		}
		// Stored here because Confirm uses it to choose between opening and particles.
		willOpenReward = rewardDataPair.gameReward.isOpenable;
		particleRewarder.SetReward (rewardDataPair);
	}

	public override void Confirm () {
        base.Confirm();
        if (willOpenReward) {
			CcClass.post_show_inter (1, 1);

            OpenReward();
		} else {
			SpawnRewardParticles();
		}

		// Disabling all buttons keeps a second press from triggering the reward again.
		if (closeButton != null) {
			closeButton.interactable = false;
		}
		if (confirmButton != null) {
			confirmButton.interactable = false;
		}
		if (watchAdButton != null) {
			watchAdButton.interactable = false;
		}
	}

	public void ResetRewardData() {
		base.Cancel();
	}

	public void ToggleWatchAdGroup(bool enabled) {
		if (watchAdGroup != null) {
			watchAdGroup.SetActive(enabled);
		}
	}

	void SpawnRewardParticles() {
        particleRewarder.TriggerReward();
	}

	public void SetParticleStartingCoins(int startingCoins) {
		particleRewarder.SetStartingCoins(startingCoins);
	}

	void RewardFinished() {
		this.Hide ();
	}

	public void OpenReward() {
		if (anim != null) {
			// Clears pending triggers first so a leftover reset trigger does not fire after the
			// open trigger.
			ResetTriggers();
			anim.SetTrigger("openRewardTrigger");
		}
	}

	public void ResetReward() {
		if (anim != null) {
			anim.SetTrigger("resetRewardTrigger");
		}
	}

	public void OnRewardOpen() {
		// Spawns the particle effect as a child of the modal, at the reward image's position.
		currentParticle = Instantiate (particleEffect).GetComponent<ParticleSystem> ();
		currentParticle.transform.SetParent (this.transform);
		currentParticle.transform.position = image.transform.position;
		currentParticle.transform.localScale = new Vector3 (0.292f, 0.364f, 0.2f);
	}

	public void OnRewardOpenFinished() {
		if (currentParticle != null) {
			currentParticle.Stop ();
		}
		this.Hide ();
	}

    protected override void OnShowAnimation()
    {
        base.OnShowAnimation();
		if (closeButton != null) {
			closeButton.interactable = true;
		}
		if (confirmButton != null) {
			confirmButton.interactable = true;
		}
		if (watchAdButton != null) {
			watchAdButton.interactable = true;
		}
	}

	protected override void OnHideAnimation() {
        base.OnHideAnimation();
		// Sets the reset trigger so the next showing starts from the closed state.
		ResetReward ();
    }

	protected override void ResetTriggers()
	{
		base.ResetTriggers();
		anim.ResetTrigger("openRewardTrigger");
		anim.ResetTrigger("resetRewardTrigger");
	}
}
