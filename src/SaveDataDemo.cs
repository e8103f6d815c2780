/*
 * Keeps one coin count masked in an EncryptedInt and maps it to a single user-data entry keyed
 * "Coins". GetUserData writes it out as text, IngestUserData reads it back after the base ingest,
 * and Equals compares it with fetched records.
 */
using System.Collections.Generic;
using Lanretor.PlayFab;
using Lanretor.Util;
using PlayFab.ClientModels;

/// <summary>
/// The framework demo's save: a coin count kept in step with the cloud under "Coins".
/// </summary>
[System.Serializable]
public class SaveDataDemo : PlayFabData
{
	private EncryptedInt _coins;

	public int Coins
	{
		get { return _coins.Value; }
		set
		{
			_coins.Value = value;
			NotifyPropertyChanged("Coins");
		}
	}

	/// <summary>
	/// _coins stays null until Init runs, so Coins and GetUserData depend on it.
	/// </summary>
	protected override void Init()
	{
		_coins = new EncryptedInt(0);
	}

	public override Dictionary<string, string> GetUserData()
	{
		return new Dictionary<string, string> { { "Coins", _coins.Value.ToString() } };
	}

	public override void IngestUserData(Dictionary<string, UserDataRecord> userData)
	{
		base.IngestUserData(userData);
		UserDataRecord coins;
		// A missing key leaves the coins unchanged, and a non-numeric value makes Convert.ToInt32
		// throw.
		if (userData.TryGetValue("Coins", out coins))
			_coins.Value = System.Convert.ToInt32(coins.Value);
	}

	public override bool Equals(Dictionary<string, UserDataRecord> userData)
	{
		UserDataRecord coins;
		// An absent "Coins" record counts as equal.
		return !userData.TryGetValue("Coins", out coins) || System.Convert.ToInt32(coins.Value) == _coins.Value;
	}
}
