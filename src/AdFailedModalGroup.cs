/*
 * Wraps one ad-failure modal in a modal group: showing pushes it onto the group's stack, and
 * closing pops it, closes the group, then sends the ad manager's failure callback.
 */
using UnityEngine;

public class AdFailedModalGroup : ModalGroup
{

	public AdFailedModal adFailedModal;
	
	// Monobehaviour Methods ------------------------------------------------------------
	void Start()
	{
		adFailedModal.OnShow += OnAdFailedModalShow;
		adFailedModal.OnClose += OnAdFailedModalClose;
	}

	// Custom Methods -------------------------------------------------------------------
	void OnAdFailedModalShow()
	{
		QueueModal(adFailedModal);
	}

	void OnAdFailedModalClose()
	{
		DequeueModal();
		Close();
		PA_AdManager.Instance.SendFailedCallback();
	}

	public override void Show()
	{
		base.Show();

		adFailedModal.Show();
	}
}
