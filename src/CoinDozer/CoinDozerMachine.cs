/*
 * Routes game requests to the cabinet's parts. A coin leaves the chute only after the IDropCoin
 * delegate agrees and records the drop. Prizes and coins come from itemSpawner, and walls and
 * dividers move only when they report CanActivate. Saved lerp time goes to both swiper and pusher
 * but is read back from the swiper alone.
 */
using UnityEngine;
using System.Collections;

namespace CoinDozer {
	public class CoinDozerMachine : MonoBehaviour, ILerpTime {
		public IDropCoin dropCoinDelegate;
		public DozerItemSpawner itemSpawner;
		public GameObject items;
		// for dropping coins
		public CoinChuteSpawner coinChuteSpawner;
		public GameObject floorCollider;
		public MovableWall coinWall;
		public MovableWall bonusDividers;
		public Pusher pusher;
		public Swiper swiper;
		[Range(0.01f, 3f)]
		public float shakeFactor = 2f;

		public void SetInitialTime(float initTime) {
			swiper.SetInitialTime(initTime);
			pusher.SetInitialTime(initTime);
		}

		public float GetLerpTime() {
			return swiper.GetLerpTime();
		}

		public void SpawnCoin() {
			if (dropCoinDelegate.CanDropCoin()) {
				dropCoinDelegate.DidDropCoin();
				coinChuteSpawner.SpawnCoin();
			}
		}

		public void SpawnGiantCoin() {
			itemSpawner.SpawnGiantCoin();
		}

		public void FlushCoins() {
			StartCoroutine(DoFlushCoins());
		}

		public void DropPrizes(int amount) {
			if (amount < 1) {
				// Zero or a negative amount asks for a random one; the int overload excludes the
				// upper bound, giving 5 to 9.
				amount = Random.Range(5, 10);
			}
			itemSpawner.SpawnPrize(amount);
		}

		public void DropCoins(int amount) {
			if (amount < 1) {
				amount = Random.Range(5, 10);
			}
			itemSpawner.SpawnItems("dozercoin", amount);
		}

		IEnumerator DoFlushCoins() {
			// With the floor off, everything resting on it falls out for two seconds before it is
			// restored.
			floorCollider.SetActive(false);
			yield return new WaitForSeconds(2f);
			floorCollider.SetActive(true);
		}

		public void ActivateSideWalls() {
			if (coinWall.CanActivate()) {
				coinWall.Activate();
			}
		}

		public void ActivateDividers() {
			if (bonusDividers.CanActivate()) {
				bonusDividers.Activate();
			}
		}

		public void ShakeMachine() {
			Rigidbody[] rigidbodies = items.GetComponentsInChildren<Rigidbody>();
			foreach (Rigidbody rb in rigidbodies) {
				DozerItem dozerItem = rb.gameObject.GetComponent<DozerItem>();
				if (dozerItem.IsGrounded) {
					// Scaling the impulse by mass gives each item the same velocity change: with
					// shakeFactor 2 that is 2 up and 2 back. Each rigidbody under items must carry
					// a DozerItem.
					rb.AddForce((Vector3.up - Vector3.forward)*shakeFactor*rb.mass, ForceMode.Impulse);
				}
			}
		}

		public bool CanUsePowerup(CoinDozerPowerup powerup) {
			switch (powerup.powerupType) {
				case PowerupType.CP_CoinWall:
					return coinWall.CanActivate();
				case PowerupType.CP_Bonus:
					return bonusDividers.CanActivate();
				default:
					break;
			}
			return true;
		}
	}
}
