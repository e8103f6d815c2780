/*
 * Showing the group shows its Facebook login modal, which the group queues as it appears; when
 * that modal closes, the group dequeues it and then closes the whole group.
 */
using UnityEngine;

public class FacebookLoginModalGroup : ModalGroup
{
	public FacebookLoginModal facebookLoginModal;

	// Monobehaviour Methods ------------------------------------------------------------
	void Start()
	{
		facebookLoginModal.OnShow += OnFacebookLoginModalShow;
		facebookLoginModal.OnClose += OnFacebookLoginModalClose;
	}

	// Custom Methods -------------------------------------------------------------------
	void OnFacebookLoginModalShow()
	{
		QueueModal(facebookLoginModal);
	}

	void OnFacebookLoginModalClose()
	{
		DequeueModal();
		Close();
	}

	public override void Show()
	{
		base.Show();
		facebookLoginModal.Show();
	}
}
