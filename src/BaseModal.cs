using UnityEngine;

/// <summary>
/// A modal with show and hide animations. Show opens it and raises OnShow; Close hides it, and the
/// hide clip's end (OnHideAnimation) deactivates it and raises OnClose. Confirm and Cancel only
/// raise their events, so subclasses decide what follows.
/// </summary>
[RequireComponent(typeof(Animator))]
public class BaseModal : ModalChild
{
	protected Animator anim;

	protected virtual void Awake()
	{
		anim = GetComponent<Animator>();
	}

	public override void Show()
	{
		gameObject.SetActive(true);
		ResetTriggers();
		anim.SetTrigger("Show");
		if (_onShow != null)
		{
			_onShow();
		}
	}

	public override void Confirm()
	{
		if (_onConfirm != null)
		{
			_onConfirm();
		}
	}

	public override void Cancel()
	{
		if (_onCancel != null)
		{
			_onCancel();
		}
	}

	public override void Close()
	{
		Hide();
	}

	protected override void Hide()
	{
		ResetTriggers();
		anim.SetTrigger("Hide");
	}

	protected virtual void ResetTriggers()
	{
		anim.ResetTrigger("Show");
		anim.ResetTrigger("Hide");
	}

	/// <summary>
	/// Called by the show clip when it ends.
	/// </summary>
	protected virtual void OnShowAnimation()
	{
	}

	/// <summary>
	/// Called by the hide clip when it ends.
	/// </summary>
	protected virtual void OnHideAnimation()
	{
		gameObject.SetActive(false);
		if (_onClose != null)
		{
			_onClose();
		}
	}
}
