/*
 * Wraps one permission-info modal in a modal group: it is pushed onto the group's stack when shown
 * and popped when closed. After that the group closes and the permission manager is told the
 * permission mode is finished.
 */
using UnityEngine;

public class GrantPermissionModalGroup : ModalGroup
{
	public GrantPermissionInfoModal grantPermissionInfoModal;

	// Monobehaviour Methods ------------------------------------------------------------
	void Start()
	{
		grantPermissionInfoModal.OnShow += OnGrantPermissionInfoModalShow;
		grantPermissionInfoModal.OnClose += OnGrantPermissionInfoModalClose;
	}

	// Custom Methods -------------------------------------------------------------------
	 public override void Show()
	{
		base.Show();

		grantPermissionInfoModal.Show();
	}

	void OnGrantPermissionInfoModalShow()
	{
		QueueModal(grantPermissionInfoModal);
	}

	void OnGrantPermissionInfoModalClose()
	{
		DequeueModal();
		Close();
		Grid.grantPermissionManager.PermissionModeFinish();
	}
}
