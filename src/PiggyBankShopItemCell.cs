/*
 * Keeps a piggy bank cell in step with the piggy bank timer. On Start and on each update event, it
 * writes the timer's coins into the item asset, shows them, and refreshes the cell sprite. Buying
 * the item with key coins_piggybank1 resets the bank.
 */
using UnityEngine;
using UnityEngine.UI;

public class PiggyBankShopItemCell : MonoBehaviour{

    public ShopItemCell shopItemCell;
    public Text piggyBankTotalCoins;

    private PiggyBankShopItem piggyBankItem;

    void Start(){
        // Start expects the linked cell to already hold a PiggyBankShopItem.
        piggyBankItem = (PiggyBankShopItem)shopItemCell.Item;
        UpdatePiggyBankItemCell();
    }

    void OnEnable(){
        EventManager.Instance.AddListener<OnBuyItemEvent>(OnBuyItem);
        EventManager.Instance.AddListener<OnUpdatePiggyBankEvent>(OnUpdatePiggyBank);
    }

    void OnDisable(){
        EventManager.Instance.RemoveListener<OnBuyItemEvent>(OnBuyItem);
        EventManager.Instance.RemoveListener<OnUpdatePiggyBankEvent>(OnUpdatePiggyBank);
    }

    void UpdatePiggyBankItemCell(){
        // The count is written into the shared item asset, so UpdateSprite and other readers of
        // noOfCoins pick up the new value.
        piggyBankItem.noOfCoins = Grid.piggyBankTimer.GetPiggyBankCoins();
        SetCoins(piggyBankItem.noOfCoins);
        shopItemCell.UpdateSprite();
    }

    void OnUpdatePiggyBank(OnUpdatePiggyBankEvent aEvent){
        UpdatePiggyBankItemCell();
    }

    void OnBuyItem(OnBuyItemEvent aEvent){
        if(aEvent.ItemKey == "coins_piggybank1") {
            Grid.piggyBankTimer.ResetPiggyBank();
        }
    }

    void SetCoins(int coins){
        if(piggyBankTotalCoins != null){
            piggyBankTotalCoins.text = coins.ToString();
        }
    }
}
