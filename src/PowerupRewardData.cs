/*
 * Powerup reward that names a powerup type and a game type; GameName turns the game type into a
 * display name.
 */
using UnityEngine;

[System.Serializable]
public class PowerupRewardData : GameRewardData {
	public PowerupType powerupType;
	public GameType gameType;

	public string GameName 
	{
		get
		{
			switch(gameType)
			{
				case GameType.UFOCatcher :
					return "UFO Catcher";


				case GameType.CoinPusher :
					return "Coin Pusher";


				case GameType.AlienWhacker :
                    return "Alien Whacker";

                case GameType.HoopHero:
                    return "Hoop Hero";

                // Any game type without a case here returns an empty string.
                default :
					return string.Empty;
			}
		}
	}
}
