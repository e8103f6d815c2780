/*
 * Debug panel actions: grant the typed coin amount, collect every prize in the listed prize data,
 * and open the permission modal.
 */
using UnityEngine;
using Lanretor;
using UnityEngine.UI;

public class CheatPanel : MonoBehaviour {

    public InputField coinAmount;
    public PrizeItemData[] prizeItemDataList;

    public void AddCoins()
    {
        int amount = 0;
        // Text that cannot be parsed leaves amount at 0, so AddCoin receives 0.
        int.TryParse(coinAmount.text, out amount);
        Grid.coinManager.AddCoin(amount);
    }
    
    public void UnlockAllPrizes()
    {
        foreach (PrizeItemData prizeData in prizeItemDataList)
        {
            foreach(PrizeItem prize in prizeData.itemList)
            {
                Grid.prizeManager.CollectPrize(prize.key);
            }
        }
    }

    public void ShowPermissionPanel()
    {
        Grid.modalManager.ShowModal(ModalGroupType.GrantPermission);
    }
}
