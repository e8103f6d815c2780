using UnityEngine;
using System;
using Lanretor.PlayFab;

/// <summary>
/// Puts a conflict between the local and the cloud save to the player in the CloudSync modal and
/// raises the player's choice.
/// </summary>
public class CloudSyncManager : MonoBehaviour
{
	public event Action<PlayFabSyncResolution> OnResolveConflict;

	public PlayerData LocalData { get; private set; }
	public PlayerData CloudData { get; private set; }

	public void HandleConflict(PlayerData localData, PlayerData cloudData)
	{
		LocalData = localData;
		CloudData = cloudData;
		Grid.modalManager.ShowModal(ModalGroupType.CloudSync);
	}

	public void Resolve(PlayFabSyncResolution resolution)
	{
		if (OnResolveConflict != null)
		{
			OnResolveConflict(resolution);
		}
	}
}
