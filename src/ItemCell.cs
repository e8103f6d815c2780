/*
 * Shows one powerup entry's icon at the sprite's native size, and its quantity as text such as x3.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemCell : MonoBehaviour {

	[SerializeField] private Text _quantity;
	[SerializeField] private Image _icon;

	public void SetData(PowerupShopItem item, int quantity)
	{
		_icon.sprite = item.GetItemSprite();
		_icon.SetNativeSize();

		_quantity.text = "x"+quantity;
	}
}
