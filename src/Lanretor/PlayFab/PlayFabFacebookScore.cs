using PlayFab.ClientModels;
using UnityEngine;

namespace Lanretor.PlayFab
{
	/// <summary>
	/// A leaderboard entry with the Facebook name and picture of its player.
	/// </summary>
	public class PlayFabFacebookScore
	{
		public string playFabId;
		public string facebookId;
		public string fullName;
		public int position;
		public int score;
		public Texture2D picture;

		public PlayFabFacebookScore(PlayerLeaderboardEntry entry)
		{
			playFabId = entry.PlayFabId;
			position = entry.Position;
			score = entry.StatValue;
		}
	}
}
