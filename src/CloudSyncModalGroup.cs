/*
 * Showing the group shows the cloud sync modal, which the group queues as it appears; when the
 * modal closes, the group dequeues it and then closes itself.
 */
using UnityEngine;

public class CloudSyncModalGroup : ModalGroup
{
	public CloudSyncModal cloudSyncModal;

	// Monobehaviour Methods ------------------------------------------------------------
	void Start()
	{
		cloudSyncModal.OnShow += OnCloudSyncModalShow;
		cloudSyncModal.OnClose += OnCloudSyncModalClose;
	}

	// Custom Methods -------------------------------------------------------------------
	void OnCloudSyncModalShow()
	{
		QueueModal(cloudSyncModal);
	}

	void OnCloudSyncModalClose()
	{
		DequeueModal();
		Close();
	}

	public override void Show()
	{
		base.Show();
		cloudSyncModal.Show();
	}
}
