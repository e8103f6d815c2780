using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A crane power-up's button: with one in stock it is taken and used, otherwise the warning shows.
/// </summary>
public class CranePowerup : BasePowerup
{
	public CraneManager manager;
	public Text countText;

	void Start()
	{
		SetCount(null, powerupType);
		Grid.powerupManager.OnUpdatePowerup += SetCount;
	}

	void OnDestroy()
	{
		Grid.powerupManager.OnUpdatePowerup -= SetCount;
	}

	void SetCount(PowerupManager powerupManager, PowerupType type)
	{
		if (type == powerupType && countText != null)
		{
			countText.text = Grid.powerupManager.GetCount(powerupType).ToString();
		}
	}

	public bool HasStock()
	{
		return Grid.powerupManager.GetCount(powerupType) > 0;
	}

	public void UsePowerup()
	{
		manager.OnUsePowerup(this);
		if (HasStock())
		{
			Use(1);
		}
	}

	public override void Use(int amount)
	{
		base.Use(amount);
		Grid.powerupManager.UsePowerup(powerupType, amount);
		manager.UsePowerup(powerupType);
	}
}
