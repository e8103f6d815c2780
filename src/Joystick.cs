using UnityEngine;
using UnityEngine.EventSystems;
using System;

/// <summary>
/// An on-screen stick: dragging it gives a direction (Horizontal, Vertical, each -1 to 1) and
/// raises OnUseJoystick; letting go centres it and raises OnReleaseJoystick.
/// </summary>
public class Joystick : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler
{
	public float handleRange = 100f;

	public event Action OnUseJoystick;
	public event Action OnReleaseJoystick;

	Vector2 input;

	public float Horizontal
	{
		get { return input.x; }
	}

	public float Vertical
	{
		get { return input.y; }
	}

	public void OnPointerDown(PointerEventData eventData)
	{
		input = Vector2.zero;
	}

	public void OnDrag(PointerEventData eventData)
	{
		input = (eventData.position - eventData.pressPosition) / handleRange;
		if (input.magnitude > 1)
		{
			input = input.normalized;
		}
		if (OnUseJoystick != null)
		{
			OnUseJoystick();
		}
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		input = Vector2.zero;
		if (OnReleaseJoystick != null)
		{
			OnReleaseJoystick();
		}
	}
}
