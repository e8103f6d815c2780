using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The crane's power-up menu: its button opens and closes the list of power-ups, while it may.
/// </summary>
public class PowerupMenu : MonoBehaviour
{
	public CraneManager manager;
	public Button button;
	public GameObject menu;
	public bool canOpen = true;

	public bool IsOpen()
	{
		return menu.activeSelf;
	}

	public void TogglePowerup()
	{
		if (!canOpen && !IsOpen())
		{
			return;
		}
		menu.SetActive(!IsOpen());
		manager.DidOpenPowerup();
	}

	public void ClosePowerup()
	{
		menu.SetActive(false);
	}

	public void EnableButton(bool isEnabled)
	{
		button.interactable = isEnabled;
	}
}
