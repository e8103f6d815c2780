/*
 * Keeps one queue of modal groups per canvas sorting order and shows only the group at the head of
 * each queue, advancing when that group signals it closed. ShowModal looks the group up by type
 * and queues it. The close signal dequeues the head and shows the next group. The back button
 * closes the head of the highest layer.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class ModalManager : MonoBehaviour
{
	public List<ModalGroup> modalGroupList;
	Dictionary<int, Queue<ModalGroup>> modalGroupDict;

	/// <summary>
	/// Use this for initialization, before any manager's Start can show a modal
	/// </summary>
	void Awake ()
	{
		modalGroupDict = new Dictionary<int, Queue<ModalGroup>> ();
	}

	public void OnEnable()
	{
		EventManager.Instance.AddListener<OnBackPressedEvent>(OnBackPressed);
	}

	public void OnDestroy()
	{
		EventManager.Instance.RemoveListener<OnBackPressedEvent>(OnBackPressed);
	}

	void OnBackPressed(OnBackPressedEvent _aEvent)
	{
		if(modalGroupDict.Count < 1)
		{
			return;
		}

		// Only the highest sorting order is consulted: with keys 0 and 10, back closes the head of
		// layer 10, and does nothing if that queue is empty, since emptied queues stay in the
		// dictionary.
		int maxKey = modalGroupDict.Keys.Max ();
		if(modalGroupDict.ContainsKey(maxKey))
		{
			Queue<ModalGroup> modalGroupQueue = modalGroupDict [maxKey];
			if (modalGroupQueue.Count > 0)
			{
				ModalGroup modalGroup = modalGroupQueue.Peek();	
				modalGroup.Close ();
			}
		}

	}

	public void ShowModal(ModalGroupType modalGroupType)
	{
		ModalGroup modalGroup = modalGroupList.Find (modal => modal.groupType == modalGroupType);
		if (modalGroup == null)
		{
			return;
		}

		Queue<ModalGroup> modalGroupQueue = GetModalGroupQueue(modalGroup);

		if (!modalGroupQueue.Contains (modalGroup))
		{
			modalGroupQueue.Enqueue (modalGroup);
		}

		// This runs even when the group was already queued, so the current head is shown again.
		ProcessModalQueue (modalGroupQueue);
	}

	void ProcessModalQueue(Queue<ModalGroup> modalGroupQueue)
	{
		if (modalGroupQueue.Count > 0)
		{
			ModalGroup modalGroup = modalGroupQueue.Peek();
			// The event accessor removes before adding, so re-subscribing on every show does not
			// stack handlers.
			modalGroup.OnCloseModalGroup += OnCloseModalGroup;
			modalGroup.Show ();
		}
	}

	void OnCloseModalGroup(ModalGroup modalGroup)
	{
		Queue<ModalGroup> modalGroupQueue = GetModalGroupQueue(modalGroup);
		if (modalGroupQueue.Count > 0)
		{
			modalGroupQueue.Dequeue();	
		}

		ProcessModalQueue(modalGroupQueue);
	}

	Queue<ModalGroup> GetModalGroupQueue(ModalGroup modalGroup)
	{
		int sortingOrder = modalGroup.modalCanvas.sortingOrder;

		if (!modalGroupDict.ContainsKey(sortingOrder))
		{
			modalGroupDict.Add(sortingOrder, new Queue<ModalGroup>());
		}

		return modalGroupDict[sortingOrder];
	}

	public bool IsShowingModal()
	{
		foreach (int layer in modalGroupDict.Keys)
		{
			Queue<ModalGroup> modalGroupQueue = modalGroupDict [layer];
			if (modalGroupQueue.Count > 0)
			{
				return true;
			}
		}

		return false;
	}

	public void CloseAllModals()
	{
		foreach (ModalGroup modalGroup in modalGroupList)
		{
		}
	}
}
