/*
 * A powerup button that shows its stock count from the powerup manager. Use spends stock, starts
 * the Cooldown and calls its delegate to trigger the effect. The button then stays disabled until
 * EnablePowerup. Cooldown progress drives the fill of enabledImage, and the finish fires the
 * icon's enable trigger.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CoinDozer {
	[RequireComponent(typeof(Cooldown))]
	public class CoinDozerPowerup : BasePowerup, ICooldown {
		public ICoinDozerPowerup powerupDelegate;
		private Cooldown cooldown;

		[SerializeField]
		private Quantity	quantity;
		private bool isEnabled = true;
		private Animator iconAnimator;
		public Image enabledImage;
		public AudioSource powerupSource;

		void Start() {
			cooldown = GetComponent<Cooldown>();
			cooldown.cooldownDelegate = this;
			iconAnimator = GetComponent<Animator>();
			SetCount();
			// Refreshes the count whenever the manager reports a change for this powerup's type.
			Grid.powerupManager.OnUpdatePowerup += delegate(PowerupManager powerupManager, PowerupType powerupType) {
				if (this.powerupType == powerupType) {
					SetCount();
				}
			};
		}

		public void SetCount() {
			int count = Grid.powerupManager.GetCount(powerupType);
			quantity.SetCount(count);
		}

		public void EnablePowerup() {
			this.isEnabled = true;
		}

		public void OnCooldownTimer(float percentage) {
			// Use a mask.
			if (enabledImage != null) {
				enabledImage.fillAmount = percentage;
			}
		}

		public void OnCooldownFinished() {
			if (iconAnimator != null) {
				iconAnimator.SetTrigger("enable");
			}
		}

		bool CanUse(int amount) {
			return isEnabled && !cooldown.IsOnCooldown && quantity.CanUse(amount);
		}

		public bool IsOnCooldown() {
			// Reports the enabled flag that Use clears; the Cooldown timer is checked separately
			// in CanUse.
			return !isEnabled;
		}

		public bool HasStock() {
			return quantity.CanUse(1);
		}

		public override void Use(int amount) {
			base.Use(amount);
			// Nothing below happens unless the powerup is enabled, off cooldown and has amount in
			// stock.
			if (CanUse(amount)) {
				cooldown.StartCooldown();
				quantity.Use(amount);
				Grid.powerupManager.UsePowerup(powerupType, amount);
				if (powerupDelegate != null) {
					powerupDelegate.OnUsePowerup(this);
				}
				isEnabled = false;
				Grid.soundManager.PlaySingle(powerupSource, string.Empty, 1f, false);
			}
		}
	}
}
