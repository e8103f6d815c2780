using System;
using System.Collections.Generic;
using Lanretor.Data;
using MiniJSON;
using PlayFab.ClientModels;

namespace Lanretor.PlayFab
{
	/// <summary>
	/// What PlayFabManager uploads: the user data and the metadata written beside it.
	/// </summary>
	public interface IPlayFabDataSource
	{
		Dictionary<string, string> GetUserData();
		DateTime GetSaveDataTimestamp();
		string GetApplicationVersion();
		string GetDataModelVersion();
		uint GetDataVersion();
	}

	/// <summary>
	/// Save data kept in step with the player's PlayFab user data. Subclasses turn their fields into
	/// user-data entries and back; the base reads the "Metadata" entry that PlayFabManager writes.
	/// </summary>
	[Serializable]
	public class PlayFabData : SaveData, IPlayFabDataSource
	{
		private uint _dataVersion;

		public uint DataVersion
		{
			get { return _dataVersion; }
			set { _dataVersion = value; }
		}

		public virtual Dictionary<string, string> GetUserData()
		{
			return new Dictionary<string, string>();
		}

		public virtual void IngestUserData(Dictionary<string, UserDataRecord> userData)
		{
			UserDataRecord record;
			if (userData.TryGetValue("Metadata", out record))
			{
				Dictionary<string, object> metadata = Json.Deserialize(record.Value) as Dictionary<string, object>;
				object value;
				if (metadata.TryGetValue("Timestamp", out value))
					DataTimestamp = Convert.ToDateTime(value);
				if (metadata.TryGetValue("AppVersion", out value))
					ApplicationVersion = (string)value;
				if (metadata.TryGetValue("DataModelVersion", out value))
					DataModelVersion = (string)value;
			}
		}

		/// <summary>
		/// True when the cloud record holds nothing that differs from this data.
		/// </summary>
		public virtual bool Equals(Dictionary<string, UserDataRecord> userData)
		{
			return true;
		}

		public DateTime GetSaveDataTimestamp()
		{
			return DataTimestamp;
		}

		public string GetApplicationVersion()
		{
			return ApplicationVersion;
		}

		public string GetDataModelVersion()
		{
			return DataModelVersion;
		}

		public uint GetDataVersion()
		{
			return _dataVersion;
		}
	}
}
