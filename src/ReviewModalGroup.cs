/*
 * Runs the review prompt flow. The first modal asks for a review; confirming opens a
 * review-request modal and declining opens a feedback-request modal, each stacked above it.
 * Closing either follow-up pops it and records the game as reviewed. Closing the prompt pops it,
 * closes the group and resets the review counters.
 */
using UnityEngine;

public class ReviewModalGroup : ModalGroup
{
	public ReviewModal reviewModal;
	public ReviewRequestModal reviewRequestModal;
	public FeedbackRequestModal feedbackRequestModal;

	// Monobehaviour Methods ------------------------------------------------------------
	void Start()
	{
		reviewModal.OnConfirm += OnReviewModalConfirm;
		reviewModal.OnCancel += OnReviewModalCancel;
		reviewModal.OnShow += OnReviewModalShow;
		reviewModal.OnClose += OnReviewModalClose;

		reviewRequestModal.OnShow += OnReviewRequestModalShow;
		// Both follow-ups share OnReview, so giving feedback also stops later review prompts.
		reviewRequestModal.OnClose += OnReview;

		feedbackRequestModal.OnShow += OnFeedbackRequestModalShow;
		feedbackRequestModal.OnClose += OnReview;
	}

	// Custom Methods -------------------------------------------------------------------
	void OnReviewModalShow()
	{
		QueueModal(reviewModal);
	}

	void OnReviewModalClose()
	{
		DequeueModal();
		Close ();
		Grid.reviewHandler.ResetCounter ();
	}

	void OnReviewRequestModalShow()
	{
		QueueModal(reviewRequestModal);
	}

	void OnFeedbackRequestModalShow()
	{
		QueueModal(feedbackRequestModal);
	}

	void OnReview()
	{
		DequeueModal();
		Grid.reviewHandler.OnReview();
	}

	public override void Show()
	{
		base.Show();
		reviewModal.Show ();
	}

	public void OnReviewModalConfirm()
	{
		reviewRequestModal.Show ();
	}

	public void OnReviewModalCancel()
	{
		feedbackRequestModal.Show ();
	}
}
