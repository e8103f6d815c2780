/*
 * Runs the settings screen. The settings modal is the base of the group's stack, and the
 * remove-ads, language and confirmation modals stack above it when shown. Closing one of those
 * only pops it, while closing the settings modal pops it and closes the group.
 */
using UnityEngine;

public class SettingsModalGroup : ModalGroup
{
	public SettingsModal settingsModal;
	public RemoveAdsModal removeAdsModal;
	public LanguageModal languageModal;
	public BaseModal confirmationModal;

	// Monobehaviour Methods ------------------------------------------------------------
	void Start()
	{
		settingsModal.OnShow += OnSettingsModalShow;
		settingsModal.OnClose += OnSettingsModalClose;
		removeAdsModal.OnShow += OnRemoveAdsModalShow;
		removeAdsModal.OnClose += OnRemoveAdsModalClose;
		languageModal.OnShow += OnLanguageModalShow;
		languageModal.OnClose += OnLanguageModalClose;
		confirmationModal.OnShow += OnConfirmationModalShow;
		confirmationModal.OnClose += OnConfirmationModalClose;
	}

	// Custom Methods -------------------------------------------------------------------
	void OnConfirmationModalShow()
	{
		QueueModal(confirmationModal);
	}

	void OnConfirmationModalClose()
	{
		DequeueModal();
	}

	void OnSettingsModalShow()
	{
		QueueModal(settingsModal);
	}

	void OnSettingsModalClose()
	{
		DequeueModal();
		Close();
	}

	void OnRemoveAdsModalShow()
	{
		QueueModal(removeAdsModal);
	}

	void OnRemoveAdsModalClose()
	{
		DequeueModal();

		// Toggle Restore Purchases
		settingsModal.ToggleRestorePurchases();
	}

	void OnLanguageModalShow()
	{
		QueueModal(languageModal);
	}

	void OnLanguageModalClose()
	{
		DequeueModal();
	}

	public override void Show()
	{
		base.Show();

		settingsModal.Show();
	}
}
