/*
 * Counts down cooldownTime after StartCooldown and reports progress to its delegate each frame. It
 * signals the finish on the first frame the timer is at or below zero.
 */
using UnityEngine;

public class Cooldown : MonoBehaviour {
	public ICooldown cooldownDelegate;
	public float cooldownTime = 2f;
	private float cooldownTimer;
	private float cooldownPercent;
	private bool isOnCooldown;

	void Update() {
		if (!isOnCooldown) {
			return;
		}

		if (cooldownTimer <= 0f) {
			FinishCooldown();
		} else {
			cooldownTimer -= Time.deltaTime;
			// Fraction elapsed: with cooldownTime 2 and 1.5 left, this is 0.25.
			cooldownPercent = (cooldownTime-cooldownTimer)/cooldownTime;
			if (cooldownDelegate != null) {
				cooldownDelegate.OnCooldownTimer(cooldownPercent);
			}
		}
	}

	public void StartCooldown() {
		cooldownTimer = cooldownTime;
		isOnCooldown = true;
	}

	public bool IsOnCooldown {
		get {
			return isOnCooldown;
		}
	}

	public void FinishCooldown() {
		isOnCooldown = false;
		if (cooldownDelegate != null) {
			cooldownDelegate.OnCooldownTimer(100f);
			cooldownDelegate.OnCooldownFinished();
		}
	}
}
