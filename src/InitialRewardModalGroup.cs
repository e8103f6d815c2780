/*
 * Wraps the initial-reward modal in a modal group, pushing it onto the group's stack when shown
 * and popping it on close before the group closes and signals its listeners.
 */
using UnityEngine;

public class InitialRewardModalGroup : ModalGroup
{
	public InitialRewardModal initialRewardModal;

	// Monobehaviour Methods ------------------------------------------------------------
	void Start()
	{
		initialRewardModal.OnShow += OnRewardModalShow;
		initialRewardModal.OnClose += OnRewardModalClose;
	}

	// Custom Methods -------------------------------------------------------------------
	void OnRewardModalShow()
	{
		QueueModal(initialRewardModal);
	}

	void OnRewardModalClose()
	{
		DequeueModal();
		Close();
	}
	
	public override void Show()
	{
		base.Show();

		initialRewardModal.Show();
	}
}
