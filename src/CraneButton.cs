using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// The crane's one button: holding and releasing it steer the claw through the machine. Its state
/// tells what the next press does.
/// </summary>
public class CraneButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
	public enum CraneButtonState
	{
		Forward,
		Right,
		Grab
	}

	public CraneMachine craneMachine;
	public Button button;
	public Text label;

	public CraneButtonState State { get; private set; }

	public bool Interactable
	{
		get { return button.interactable; }
	}

	public void EnableButton(bool isEnabled)
	{
		button.interactable = isEnabled;
	}

	public void SetButtonState(CraneButtonState state)
	{
		State = state;
		if (label != null)
		{
			label.text = state.ToString().ToUpper();
		}
	}

	public void OnPointerDown(PointerEventData eventData)
	{
		if (Interactable)
		{
			craneMachine.DidHoldButton();
		}
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		if (Interactable)
		{
			craneMachine.DidReleaseButton();
		}
	}
}
