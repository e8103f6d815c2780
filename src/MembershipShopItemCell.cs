/*
 * Fills a membership cell's price once in Start, using the item held by a ShopItemCell on the same
 * object and that item's own cost format.
 */
using UnityEngine;
using UnityEngine.UI;

public class MembershipShopItemCell : MonoBehaviour {

	public Button shopButton;
	public GameObject timer;
	public Text daysLeft;
	public Text price;

	private ShopItem shopItem;

	// Use this for initialization
	void Start () {
		ShopItemCell shopItemCell = gameObject.GetComponent<ShopItemCell>();
		if(shopItemCell != null){
			shopItem = shopItemCell.Item;
			SetPrice();
			SetMembershipDetails();
		}
	}

	void OnDisable(){
	}

	void OnSetMembership(){
		SetMembershipDetails();
	}

	void SetMembershipDetails(){
		// The cast throws InvalidCastException if the cell's item is not a MembershipShopItem.
		MembershipShopItem membershipItem = (MembershipShopItem)shopItem;

		MembershipType membershipType = membershipItem.membershipType;
	}

	void SetPrice(){
		price.text = shopItem.cost.ToString(shopItem.GetCostFormat());
	}
}
