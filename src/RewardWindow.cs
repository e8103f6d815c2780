/*
 * Turns a reward table into a queue of dialogs shown one at a time: Show builds the queue, ShowTop
 * pops and instantiates the front item, and each dialog's finish callback (DidPress) shows the
 * next one or calls completionCallback when the queue is empty. The chest dialog comes first, then
 * the coins dialog, then one per power-up. Claims on power-up dialogs start a currency animation
 * from the dialog image.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class RewardWindow : MonoBehaviour
{

    public Vector3 lastPosition;

    public GameObject rewardChestDialog;
	private ShopItem shopItem;

    public string prefix = "You got";
    public string suffix = "Keep playing for more cool rewards!";

	private RewardData data;
	private bool chestMode;
	private List<RewardItemData> rewardQueue;
	public ICurrencyCallback currencyCallback;
	private RewardItemDialog lastDialog;

	public ItemPairList pairList;

	/// <summary>
	/// Must be set before Show; it receives the same RewardData once the last dialog is pressed, or
	/// right away if the table is empty.
	/// </summary>
	public Action<RewardData> completionCallback;

    public void Show(RewardData data)
	{
		this.data = data;

		rewardQueue = new List<RewardItemData>();
		int count = data.rewardTable.Count;
		if (count < 1) {
			completionCallback (data);
		}
		// Only the first chest, the first coins entry with an amount and the power-ups get a dialog.
		var coins = data.rewardTable.Where(x => x.Key.Contains("coins")).FirstOrDefault();
		// count is the number of dialogs that will appear: one per pup key, one if any chest key
		// exists, and one if the first coins entry has an amount above zero. With a chest, 100
		// coins and two power-ups it is 4.
		count = data.rewardTable.Count(x => x.Key.StartsWith("pup")) + (data.rewardTable.Any(x => x.Key.StartsWith("chest")) ? 1 : 0) + (coins.Key != null && coins.Value.amount > 0 ? 1 : 0);
		var chest = data.rewardTable.Where(x => x.Key.StartsWith("chest")).FirstOrDefault();
		if (chest.Key != null) {
			var datapair = chest.Value;
			var gamedata = datapair.gameReward;
			Enqueue (gamedata.rewardSprite, "Awesome", prefix + "\na " + gamedata.rewardName + "!\n" + suffix, "Open!", CollectType.Chest);
			count--;
		}

		var coin = data.rewardTable.Where(x => x.Key.Contains("coins")).FirstOrDefault();
		if (coin.Key != null) {
			var datapair = coin.Value;
			if (datapair.amount > 0) {
				var gamedata = datapair.gameReward;
				// The pre-decrement gives the number of dialogs left after this one; in the
				// example the chest leaves 3, the coins dialog shows "2 More!", and the power-ups
				// show "1 More!" and then "Enjoy!".
				Enqueue (gamedata.rewardSprite, "Awesome", prefix + "\n" + datapair.amount + " coins\n", GetButtonText (--count), CollectType.Coin, datapair.amount);
			}
		}

		var pups = data.rewardTable.Where(x => x.Key.StartsWith("pup"));
		foreach (var pup in pups) {
			if (pup.Key != null) {
				var datapair = pup.Value;
				// Every pup-keyed reward must be a PowerupRewardData, or this cast throws.
				var pupdata = (PowerupRewardData)datapair.gameReward;
				// powerupType is cast to CollectType here and cast back in DidClaim, so their
				// numeric values must match and must not collide with Coin or Chest.
				Enqueue (pupdata.rewardSprite, "Awesome", prefix + "\n" + datapair.amount + " " + pupdata.rewardName + "\n", GetButtonText (--count), (CollectType)pupdata.powerupType, datapair.amount);
			}
		}
		ShowTop ();
    }

	public string GetButtonText(int count) {
		if (count > 0) {
			return count + " More!";
		}
		return "Enjoy!";
	}

	public void Enqueue(Sprite sprite, string titleText, string bodyText, string buttonText, CollectType type = CollectType.Chest, int count = 0) {
		var item = new RewardItemData ();
		item.sprite = sprite;
		item.titleText = titleText;
		item.bodyText = bodyText;
		item.buttonText = buttonText;
		item.type = type;
		item.count = count;
		rewardQueue.Add (item);
	}

	public void ShowTop() {
		if (rewardQueue.Count > 0) {
			var item = rewardQueue [0];
			// Remove takes out the first reference-equal entry, which is this front item.
			rewardQueue.Remove (item);
			ShowDialog (item);
		}
	}

	public void ShowDialog(RewardItemData data) {
		lastDialog = Instantiate (rewardChestDialog).GetComponent<RewardItemDialog> ();
		lastDialog.transform.SetParent(this.transform);
		RectTransform rectT = (RectTransform)lastDialog.transform;
		rectT.localScale = Vector3.one;
		// Zero offsets put the rect's edges exactly on its anchors.
		rectT.offsetMax = Vector2.zero;
		rectT.offsetMin = Vector2.zero;
		lastDialog.didFinish = DidPress;
		lastDialog.didClaim = DidClaim;

		// z is 0 not stale
		Vector2 pos = rectT.anchoredPosition;
		rectT.anchoredPosition3D = new Vector3(pos.x, pos.y, 0);

		rectT.localRotation = Quaternion.identity;
		rectT.localScale = Vector3.one;
		lastDialog.isChest = data.type == CollectType.Chest;
		lastDialog.SetData(data);
	}

	public void DidClaim(RewardItemData itemData) {
		if (itemData.type == CollectType.Coin) {
			var fromPosition = lastDialog.image.transform.position;
			var spend = PACurrencySpawner.CoinCountForValue(itemData.count);
		} else if (itemData.type != CollectType.Chest) {
			var fromPosition = lastDialog.image.transform.position;
			PowerupType powerupType = (PowerupType)itemData.type;
			CurrencyValueCount spend = new CurrencyValueCount (itemData.count, 1.0f);

            PACurrencySpawner.Instance.SpawnDaily (currencyCallback, fromPosition, Grid.powerupManager.GetCount (powerupType), spend, powerupType.ToString ());
        }
	}

	public void DidAnimateDone() {
	}

	public void DidPress() {
		// We're done here, after we loop back through all our items

		if (rewardQueue.Count > 0) {
			// A dialog is destroyed only when the next one replaces it; the final dialog is left
			// in place when completionCallback runs.
			Destroy (lastDialog.gameObject);
			ShowTop ();
		} else {
			completionCallback (data);
		}

	}
}

public class RewardItemData {
	public CollectType type;
	public int count;

	public Sprite sprite;
	public string titleText;
	public string bodyText;
	public string buttonText;

	public bool isChest;
}
