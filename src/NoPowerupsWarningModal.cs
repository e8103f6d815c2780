using UnityEngine;
using UnityEngine.UI;
using Lanretor.Util;

/// <summary>
/// Tells the player that a power-up has run out.
/// </summary>
public class NoPowerupsWarningModal : BaseModal
{
	public Text powerupName;

	public void SetPowerup(PowerupType powerupType)
	{
		powerupName.text = SingletonBehaviour<PAUtils>.Instance.GetPowerupString(powerupType);
	}
}
