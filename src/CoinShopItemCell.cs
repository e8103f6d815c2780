/*
 * Adds discount pricing and badges to a coin cell, reading its item once in Start from a
 * ShopItemCell on the same object; without that component nothing changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoinShopItemCell : MonoBehaviour {
	public GameObject discountOverlay;
	public GameObject oldPriceObject;
	public Text oldPrice;
	public Text price;
	public GameObject bestValueBadge;
	public GameObject mostPopularBadge;

	private ShopItem shopItem;

	private float discount;

	// Use this for initialization
	void Start () {
		ShopItemCell shopItemCell = gameObject.GetComponent<ShopItemCell>();
		if(shopItemCell != null){
			shopItem = shopItemCell.Item;

			SetItemPrice();
			SetBadge();
		}
	}

	void SetBadge(){
		bestValueBadge.SetActive(shopItem.isBestValue);
		mostPopularBadge.SetActive(shopItem.isMostPopular);
	}

	void SetItemPrice(){
		// The discount multiplies the cost rather than subtracting from it: 0.5 with a cost of 4
		// shows 2, with 4 as the old price. Zero or below keeps the default price.
		if(discount <= 0){
			return;
		}

		discountOverlay.SetActive(true);
		//half discount is line through price and below it discount price
		price.text = (discount*shopItem.cost).ToString(shopItem.GetCostFormat());
		price.alignment = TextAnchor.MiddleRight;

		oldPriceObject.SetActive(true);
		oldPrice.text = shopItem.cost.ToString(shopItem.GetCostFormat());

	}
}
