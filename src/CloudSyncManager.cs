using UnityEngine;
using System;
using Lanretor.PlayFab;

/// <summary>
/// Puts a conflict between the local and the cloud save to the player and raises the choice.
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
	}

	public void Resolve(PlayFabSyncResolution resolution)
	{
		if (OnResolveConflict != null)
		{
			OnResolveConflict(resolution);
		}
	}
}
