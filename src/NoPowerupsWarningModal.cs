using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Tells the player that a power-up has run out.
/// </summary>
public class NoPowerupsWarningModal : BaseModal
{
	public Text powerupName;

	public void SetPowerup(PowerupType powerupType)
	{
		powerupName.text = PAUtils.Instance.GetPowerupString(powerupType);
	}
}
