/*
 * Connects the player's save data to cloud sync. On awake it takes the sibling DataManager and
 * PlayFabSyncManager, re-raises the sync manager's init and sync events through EventManager, and
 * sets itself as the sync delegate. A reported conflict goes to the cloud sync manager while its
 * callback is kept, so the resolution chosen later can be passed back through that callback.
 */
using UnityEngine;
using System;
using Lanretor.Data;
using Lanretor.PlayFab;
using Lanretor.Util;

[RequireComponent(typeof(PlayFabManager))]
[RequireComponent(typeof(PlayFabSyncManager))]
[RequireComponent(typeof(DataManager))]
public class AccountManager: SingletonBehaviour<AccountManager>, IPlayFabSyncDelegate
{
	#region Properties
	/// <summary>
	/// Reads the slot chosen by the sync manager; a null result passes through the cast unchanged,
	/// which is why callers check SaveData for null.
	/// </summary>
	public PlayerData SaveData => (PlayerData)_dataManager.GetSaveData(_syncManager.saveDataSlot);
	public bool IsInitialized
	{
		get
		{
			// Before SingleAwake has run the field is still null, so the manager reports itself
			// uninitialized instead of throwing.
			if (_syncManager == null)
			{
				return false;
			}
			return _syncManager.IsInitialized;
		}
	}
	#endregion


	#region Fields
	private DataManager _dataManager;
	private PlayFabSyncManager _syncManager;

	/// <summary>
	/// Callback from the most recent conflict; each new conflict replaces it.
	/// </summary>
	private Action<PlayFabSyncResolution> _resolution;
	#endregion


	#region Initializers
	protected override void SingleAwake()
	{
		base.SingleAwake ();
		_dataManager = GetComponent<DataManager>();
		_syncManager = GetComponent<PlayFabSyncManager>();

		_syncManager.Initialized += OnSyncManagerInit;
		_syncManager.Synced += OnSyncManagerSync;

		Grid.cloudSyncManager.OnResolveConflict += ResolveConflict;

		_syncManager.Delegate = this;
	}

	private void OnSyncManagerInit(PlayFabSyncManager manager)
	{
		EventManager.Instance.TriggerEvent(new OnSyncManagerInitEvent());
	}

	private void OnSyncManagerSync(PlayFabSyncManager manager)
	{
		EventManager.Instance.TriggerEvent(new OnSyncManagerSyncEvent());
	}
	#endregion
	
	
	#region Saving

	public void Save()
	{
		_syncManager.SaveAndSync();
	}

	/// <summary>
	/// Writes through DataManager alone, without the sync step that Save runs.
	/// </summary>
	public void QuietSave()
	{
		_dataManager.SaveData();
	}
	#endregion
	
	
	#region PlayFab
	public void ResolveConflict(PlayFabData localData, PlayFabData cloudData, Action<PlayFabSyncResolution> resolution)
	{
		Print ("local data: " + localData.DataTimestamp);
		Print ("cloud data: " + cloudData.DataTimestamp);

		_resolution = resolution;
		Grid.cloudSyncManager.HandleConflict ((PlayerData)localData, (PlayerData)cloudData);
	}

	private void ResolveConflict(PlayFabSyncResolution resolution)
	{
		// Needs an earlier call to the public overload to have stored a callback; otherwise
		// _resolution is null.
		_resolution (resolution);
	}
	#endregion
}
