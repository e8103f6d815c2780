/*
 * Shows a modal behind a blocker; when the modal closes, hides the blocker and scales the modal to
 * zero.
 */
using UnityEngine;

public class ModalContainer : MonoBehaviour
{
	public GameObject blocker;
	public BaseModal baseModal;

	void Start ()
	{
		baseModal.OnClose += OnClose;
	}

	public void Show()
	{
		blocker.SetActive (true);
		baseModal.Show ();
	}

	public void Hide()
	{
	}

	void OnClose()
	{
		blocker.SetActive (false);
		baseModal.transform.localScale = Vector3.zero;
	}
}
