using UnityEngine;
using UnityEngine.UI;
using Lanretor.PlayFab;

/// <summary>
/// Shows the coins and prizes of the local and the cloud save; the player keeps one of them.
/// </summary>
public class CloudSyncModal : BaseModal
{
	public Text localCoins;
	public Text localPrizes;
	public Text cloudCoins;
	public Text cloudPrizes;

	public override void Show()
	{
		base.Show();
		localCoins.text = Grid.cloudSyncManager.LocalData.Coins.ToString();
		localPrizes.text = Grid.cloudSyncManager.LocalData.CollectedPrizes.Count.ToString();
		cloudCoins.text = Grid.cloudSyncManager.CloudData.Coins.ToString();
		cloudPrizes.text = Grid.cloudSyncManager.CloudData.CollectedPrizes.Count.ToString();
	}

	public void KeepLocal()
	{
		Grid.cloudSyncManager.Resolve(PlayFabSyncResolution.OverwriteCloudAndKeepLocal);
		Close();
	}

	public void KeepCloud()
	{
		Grid.cloudSyncManager.Resolve(PlayFabSyncResolution.OverwriteLocalAndKeepCloud);
		Close();
	}
}
