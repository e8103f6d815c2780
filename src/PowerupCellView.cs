/*
 * Shop row cell for a powerup. It shows the localized title and how many of that powerup the
 * player owns. The count updates when the powerup manager reports a change to the same powerup
 * type, but only while the cell is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class PowerupCellView : ShopSingleItemCellView {

	public GameObject powrupQtyGrp;
	public Text powerupQty;

	protected override void ShowItem(){
		Grid.shopManager.ShowItem(item);
	}

	void OnEnable(){
		Grid.powerupManager.OnUpdatePowerup += UpdatePowerup;
	}

	void OnDisable(){
		Grid.powerupManager.OnUpdatePowerup -= UpdatePowerup;
	}

	public override void SetData(SingleShopRow rowData)
	{
		base.SetData(rowData);

		PowerupShopItem powerupItem = (PowerupShopItem)item;

		UpdatePowerupQty(powerupItem);

		string localizedTitle = Grid.languageController.GetText(powerupItem.localizationKey);

		// The base name is kept when no localized text is found.
		if(localizedTitle != null && itemName != null) {
			itemName.text = localizedTitle;
		}
	}

	void UpdatePowerup(PowerupManager powerupManager, PowerupType powerupType){
		if(item is PowerupShopItem){
			PowerupShopItem powerupItem = (PowerupShopItem)item;

			if(powerupItem.powerupType == powerupType) {
				UpdatePowerupQty(powerupItem);
			}
		}
	}

	void UpdatePowerupQty(PowerupShopItem powerupItem){
		int powerupQty = Grid.powerupManager.GetCount(powerupItem.powerupType);

		// An owned count below 1 hides the quantity group: 0 hides it, and 1200 shows 1,200.
		if(powerupQty < 1) {
			powrupQtyGrp.SetActive(false);
		} else {
			powrupQtyGrp.SetActive(true);
			this.powerupQty.text = powerupQty.ToString("N0");
		}
	}
}
