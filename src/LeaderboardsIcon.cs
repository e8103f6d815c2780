/*
 * Opens the Google Play Games leaderboard UI for the given leaderboard id.
 */
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class LeaderboardsIcon : MonoBehaviour 
{
	#region Public Methods
	public void ShowLeaderboard(string game)
	{
        print("Show Leaderboard of " + game);
        ((PlayGamesPlatform)Social.Active).ShowLeaderboardUI(game);
    }
	#endregion
}
