using System;
using System.Collections.Generic;
using Lanretor.Data;
using Lanretor.Util;
using PlayFab.ClientModels;
using UnityEngine;

namespace Lanretor.PlayFab
{
	public enum PlayFabSyncResolution
	{
		OverwriteLocalAndKeepCloud,
		OverwriteCloudAndKeepLocal
	}

	/// <summary>
	/// Asked to choose when the local data and the cloud data differ.
	/// </summary>
	public interface IPlayFabSyncDelegate
	{
		void ResolveConflict(PlayFabData localData, PlayFabData cloudData, Action<PlayFabSyncResolution> resolution);
	}

	/// <summary>
	/// Keeps the data in saveDataSlot in step with the player's PlayFab user data. Initialized is
	/// raised on the frame after the local data is loaded, with or without a server, so that every
	/// listener has started. On each login the cloud record is compared with the local data: an
	/// empty cloud record, or one unchanged since this data's last sync (its data version), is
	/// filled from the local data; fresh local data takes the cloud record; a cloud record changed
	/// elsewhere that differs is put to the Delegate. Synced follows.
	/// </summary>
	[RequireComponent(typeof(PlayFabManager))]
	[RequireComponent(typeof(DataManager))]
	[AddComponentMenu("Lanretor/Managers/PlayFab Sync Manager")]
	public class PlayFabSyncManager : SingletonBehaviour<PlayFabSyncManager>
	{
		public int saveDataSlot;

		public event Action<PlayFabSyncManager> Initialized;
		public event Action<PlayFabSyncManager> Synced;

		public IPlayFabSyncDelegate Delegate { get; set; }
		public bool IsInitialized { get; private set; }

		private PlayFabManager _playFabManager;
		private DataManager _dataManager;
		private bool _isNewData;
		private bool _isLoaded;
		private bool _hasPendingLogIn;
		private Dictionary<string, UserDataRecord> _pendingUserData;
		private uint _pendingDataVersion;

		private PlayFabData Data
		{
			get { return _dataManager.GetSaveData(saveDataSlot) as PlayFabData; }
		}

		protected override void SingleAwake()
		{
			base.SingleAwake();
			_playFabManager = GetComponent<PlayFabManager>();
			_dataManager = GetComponent<DataManager>();
			_dataManager.DataCreated += OnDataCreated;
			_dataManager.DataLoaded += OnDataLoaded;
			_playFabManager.LoggedIn += OnLoggedIn;
		}

		private void OnDataCreated(DataManager manager, SaveData data, DataFile file)
		{
			if (manager.GetSlotNumber(file) == saveDataSlot)
			{
				_isNewData = true;
				OnLocalDataReady();
			}
		}

		private void OnDataLoaded(DataManager manager, SaveData data, DataFile file)
		{
			if (manager.GetSlotNumber(file) == saveDataSlot)
			{
				_isNewData = false;
				OnLocalDataReady();
			}
		}

		private void OnLocalDataReady()
		{
			_playFabManager.DataSource = Data;
			_isLoaded = true;
		}

		void Update()
		{
			if (!_isLoaded || IsInitialized)
			{
				return;
			}
			IsInitialized = true;
			if (Initialized != null)
			{
				Initialized(this);
			}
			if (_hasPendingLogIn)
			{
				_hasPendingLogIn = false;
				Sync(_pendingUserData, _pendingDataVersion);
			}
		}

		private void OnLoggedIn(PlayFabManager manager, Dictionary<string, UserDataRecord> userData, uint dataVersion)
		{
			if (!IsInitialized)
			{
				_hasPendingLogIn = true;
				_pendingUserData = userData;
				_pendingDataVersion = dataVersion;
				return;
			}
			Sync(userData, dataVersion);
		}

		private void Sync(Dictionary<string, UserDataRecord> userData, uint dataVersion)
		{
			PlayFabData local = Data;
			if (userData == null || userData.Count == 0)
			{
				Print("No cloud data. Uploading local data.");
				Upload();
			}
			else if (local.Equals(userData))
			{
				Print("Local data matches cloud data.");
				local.DataVersion = dataVersion;
				_dataManager.SaveData(saveDataSlot);
				OnSynced();
			}
			else if (_isNewData)
			{
				Print("New local data. Taking cloud data.");
				KeepCloud(userData, dataVersion);
			}
			else if (dataVersion == local.DataVersion)
			{
				Print("Cloud data unchanged since the last sync. Uploading local data.");
				Upload();
			}
			else if (Delegate == null)
			{
				Print("Conflict with no delegate. Keeping local data.");
				Upload();
			}
			else
			{
				PlayFabData cloud = (PlayFabData)Activator.CreateInstance(local.GetType());
				cloud.IngestUserData(userData);
				Delegate.ResolveConflict(local, cloud, (PlayFabSyncResolution resolution) => {
					if (resolution == PlayFabSyncResolution.OverwriteLocalAndKeepCloud)
					{
						KeepCloud(userData, dataVersion);
					}
					else
					{
						Upload();
					}
				});
			}
		}

		private void KeepCloud(Dictionary<string, UserDataRecord> userData, uint dataVersion)
		{
			PlayFabData local = Data;
			local.IngestUserData(userData);
			local.DataVersion = dataVersion;
			_dataManager.SaveData(saveDataSlot);
			_isNewData = false;
			OnSynced();
		}

		private void Upload()
		{
			_playFabManager.UpdateUserData((PlayFabManager manager, uint dataVersion) => {
				Data.DataVersion = dataVersion;
				_dataManager.SaveData(saveDataSlot);
				_isNewData = false;
				OnSynced();
			}, (PlayFabManager manager, string error) => {
				Print("Failed to upload data: " + error);
			});
		}

		private void OnSynced()
		{
			if (Synced != null)
			{
				Synced(this);
			}
		}

		/// <summary>
		/// Writes the local data, then uploads it when a PlayFab session exists.
		/// </summary>
		public void SaveAndSync()
		{
			_dataManager.SaveData(saveDataSlot);
			if (_playFabManager.IsLoggedIn)
			{
				Upload();
			}
		}
	}
}
