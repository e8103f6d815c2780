using System;
using Lanretor.Util;

public class PowerupManager : BaseBehaviour
{
	/// <summary>
	/// Called when the number of power ups changes.
	/// </summary>
	public event Action<PowerupManager, PowerupType> OnUpdatePowerup
	{
		// Removing first makes a repeated subscription a no-op, so each handler runs at most once
		// per update.
		add
		{
			_onUpdatePowerup -= value;
			_onUpdatePowerup += value;
		}
		remove
		{
			_onUpdatePowerup -= value;
		}
	}

	private Action<PowerupManager, PowerupType> _onUpdatePowerup;

	public void AddPowerup(PowerupType type, int amount)
	{
		//Number of power ups of the given type.
		int numberOfPowerups = AccountManager.Instance.SaveData.GetPowerUp(type);
		// No lower or upper bound is applied, so the stored count can go negative through
		// UsePowerup or a negative amount.
		AccountManager.Instance.SaveData.SetPowerUp(type,numberOfPowerups + amount);

		UpdatePowerups(type);
	}

	//gets a random powerup type
	public PowerupType RandomPowerup()
	{
		//disable 'special' - we get enough of this from badges alreadys
		//count everything in the enum except for special
		int count = Enum.GetNames(typeof(PowerupType)).Length;
		
		// Random.Range with ints excludes the maximum, so the last enum value is never returned;
		// this relies on that entry being declared last.
		return (PowerupType)UnityEngine.Random.Range(0,count-1);
	}
	public void UsePowerup(PowerupType type, int amount)
	{
		//Number of power ups of the given type.
		int numberOfPowerups = AccountManager.Instance.SaveData.GetPowerUp(type);
		AccountManager.Instance.SaveData.SetPowerUp(type, numberOfPowerups-amount);

		UpdatePowerups(type);
	}

	public int GetCount(PowerupType type)
	{
		//Number of power ups of the given type.
		if (AccountManager.Instance.SaveData == null){
			return 0;
		}
		return AccountManager.Instance.SaveData.GetPowerUp(type);
	}

	public void SetPowerup(PowerupType type, int amount)
	{
		AccountManager.Instance.SaveData.SetPowerUp(type,amount);
		UpdatePowerups(type);
	}

	/// <summary>
	/// Only raises the change event; the count itself is already stored.
	/// </summary>
	public void UpdatePowerups(PowerupType type)
	{
		//Invoke the action.
		if (_onUpdatePowerup != null)
		{
			_onUpdatePowerup.Invoke(this, type);
		}
	}
}
