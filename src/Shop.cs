/*
 * Shop screen root. Back closes the shop unless a modal is open, and closing unloads the shop
 * through the game manager, then saves quietly.
 */
using UnityEngine;

public class Shop : MonoBehaviour {

	void OnEnable(){
		EventManager.Instance.AddListener<OnBackPressedEvent>(OnBackPressed);
	}

	void OnDestroy () {
		EventManager.Instance.RemoveListener<OnBackPressedEvent>(OnBackPressed);
	}

	protected void OnBackPressed(OnBackPressedEvent aEvent) {
		if(!Grid.modalManager.IsShowingModal()){
			CloseShop();
		}
	}

	public void CloseShop(){
		Grid.gameManager.UnloadShop();
		AccountManager.Instance.QuietSave();
	}
}
