/*
 * Declares the contract that modal pieces follow: confirm, cancel, close, show and hide actions
 * plus four matching events. The events' delegates are protected fields, so subclasses can raise
 * them.
 */
using System;
using UnityEngine;
using UnityEngine.Analytics;

public abstract class ModalChild : MonoBehaviour
{
	public event Action OnConfirm
	{
		add
		{
			// Removing before adding means a handler subscribed twice is still called once per
			// raise.
			_onConfirm -= value;
			_onConfirm += value;
		}
		remove { _onConfirm -= value; }
	}

	public event Action OnCancel
	{
		add
		{
			_onCancel -= value;
			_onCancel += value;
		}
		remove { _onCancel -= value; }
	}

	public event Action OnClose
	{
		add
		{
			_onClose -= value;
			_onClose += value;
		}
		remove { _onClose -= value; }
	}

	public event Action OnShow
	{
		add
		{
			_onShow -= value;
			_onShow += value;
		}
		remove { _onShow -= value; }
	}

	protected Action _onConfirm;
	protected Action _onCancel;
	protected Action _onClose;
	protected Action _onShow;

	public abstract void Confirm();
	public abstract void Cancel();
	public abstract void Close();
	public abstract void Show();
	protected abstract void Hide();
}
