/*
 * Info modal that, for a piggy bank item, shows the bank's current coins and keeps them current.
 * It listens for bank updates only between Show and Hide. For other items, the coin group is
 * hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public class PiggyBankShopItemInfoModal : ShopItemInfoModal{

    public GameObject piggyBankGroup;
    public Text piggyBankCoinCount;

    public override void Show() {
        base.Show();
        EventManager.Instance.AddListener<OnUpdatePiggyBankEvent>(OnUpdatePiggyBank);
    }

    protected override void Hide() {
        base.Hide();
        EventManager.Instance.RemoveListener<OnUpdatePiggyBankEvent>(OnUpdatePiggyBank);
    }

    void OnUpdatePiggyBank(OnUpdatePiggyBankEvent aEvent){
        SetCoins(Grid.piggyBankTimer.GetPiggyBankCoins());
    }

    void SetCoins(int coins){
        if(piggyBankCoinCount != null){
            piggyBankCoinCount.text = coins + " inside";
        }

        // The count is also written into the item asset, matching what the piggy bank cell does.
        if(shopItem != null && shopItem is PiggyBankShopItem) {
            ((PiggyBankShopItem)shopItem).noOfCoins = coins;
        }
    }

    public override void SetItem(ShopItem shopItem){
		base.SetItem(shopItem);
        if(shopItem is PiggyBankShopItem) {
            piggyBankGroup.SetActive(true);
            SetCoins(Grid.piggyBankTimer.GetPiggyBankCoins());
        }else {
            piggyBankGroup.SetActive(false);
        }
	}
}
