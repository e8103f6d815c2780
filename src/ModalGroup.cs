/*
 * Base for a set of related modals shown as one unit. Subclasses push each modal onto a stack when
 * it shows and pop it when it closes. Close either closes the topmost modal or, once the stack is
 * empty, signals the group closed and hides the coin panel. Repeated Close calls, such as back
 * presses, therefore work down from the top of the stack.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

[Serializable]
public abstract class ModalGroup : MonoBehaviour
{
	// Fields ======================================================================

	private Action<ModalGroup> _onCloseModalGroup;

	public event Action<ModalGroup> OnCloseModalGroup
	{
		add
		{
			_onCloseModalGroup -= value;
			_onCloseModalGroup += value;
		}
		remove { _onCloseModalGroup -= value; }
	}
	
	public ModalGroupType groupType;

	Stack<BaseModal> modalStack;
	
	public bool usesCoinPanel;
	public GameObject coinPanel;

	public Canvas modalCanvas;

	// Monobehavior Methods =========================================================

	void Awake()
	{
		modalStack = new Stack<BaseModal>();
	}

	// Custom Methods =========================================================

	protected void QueueModal(BaseModal modal)
	{
		if(!modalStack.Contains(modal))
		{
			modalStack.Push(modal);
		}
	}

	protected void DequeueModal()
	{
		// Stack.Pop throws on an empty stack, so each call must follow a matching QueueModal.
		modalStack.Pop();
	}

	bool CanCloseModalGroup()
	{
		return modalStack.Count < 1;
	}

	public virtual void Show()
	{
		if(coinPanel != null)
		{
			coinPanel.SetActive(usesCoinPanel);
		}
    }

	public virtual void Close()
	{
		if (CanCloseModalGroup())
		{
			//Send the signal that this modal group is closed.
			if(_onCloseModalGroup != null)
			{
				_onCloseModalGroup(this);
			}

			if(coinPanel != null)
			{
				coinPanel.SetActive(false);
			}
		}
		else if (modalStack.Count > 0)
		{
			BaseModal modal = modalStack.Peek();
			if(modal != null)
			{
				modal.Close();
			}
		}
	}
}
