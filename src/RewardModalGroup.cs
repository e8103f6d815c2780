/*
 * Wraps one reward modal that is never pushed, so any Close signals the group closed at once.
 */
using UnityEngine;

public class RewardModalGroup : ModalGroup
{
	public RewardModal rewardModal;

	// Monobehaviour Methods ------------------------------------------------------------
	void Start()
	{
		rewardModal.OnClose += OnClose;
	}

	public override void Show ()
	{
		base.Show ();
		rewardModal.Show ();
	}

	void OnClose()
	{
		Close ();
	}
}
