/*
 * Tab visual with two states. Each call sets both objects, so only one of the selected and normal
 * objects is active, and it sets the matching title colour.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopGroupTab : MonoBehaviour {

	public Text title;

	public Color selectedColor;
	public Color normalColor;

	public GameObject selectedGameObject;
	public GameObject normalGameObject;

	public void Select(){
		selectedGameObject.SetActive(true);
		normalGameObject.SetActive(false);
		title.color = selectedColor;
	}

	public void Deselect(){
		selectedGameObject.SetActive(false);
		normalGameObject.SetActive(true);
		title.color = normalColor;
	}
}
