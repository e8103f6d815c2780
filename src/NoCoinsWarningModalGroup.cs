/*
 * Wraps the no-coins warning in a modal group. Unlike its siblings, it pushes the modal onto the
 * stack in Show itself; closing the modal pops it and closes the group.
 */
using UnityEngine;

public class NoCoinsWarningModalGroup : ModalGroup
{
	public NoCoinsWarningModal noCoinsWarningModal;
	
	// Monobehaviour Methods ------------------------------------------------------------
	void Start()
	{
		noCoinsWarningModal.OnShow += OnNoCoinsWarningModalShow;
		noCoinsWarningModal.OnClose += OnNoCoinsWarningModalClose;
	}

	// Custom Methods -------------------------------------------------------------------
	void OnNoCoinsWarningModalShow()
	{
	}

	void OnNoCoinsWarningModalClose()
	{
		DequeueModal();
		Close();
	}

	public override void Show()
	{
		base.Show();

		QueueModal(noCoinsWarningModal);
		noCoinsWarningModal.Show();
	}
}
