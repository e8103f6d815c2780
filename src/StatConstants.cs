/// <summary>
/// String keys for saved stats, each equal to its own name. They are passed to SaveData GetStat,
/// SetStat and IncrementStat, and matched by exact string comparison against StatData.key in the
/// achievement definitions.
/// </summary>
public class StatConstants
{
    /// <summary>
    /// The definitions in the achievement asset must use exactly these strings. A key that differs
    /// only in case or spelling never matches, so its achievement is never evaluated.
    /// </summary>
    public const string UC_Play = "UC_Play";
    public const string CP_Play = "CP_Play";
    public const string AW_Play = "AW_Play";
    public const string HH_Play = "HH_Play";
    public const string OC_Play = "OC_Play";
    public const string Powerup_Used = "Powerup_Used";
    public const string UC_InstaPrize_Used = "UC_InstaPrize_Used";
    public const string UC_Magnet_Used = "UC_Magnet_Used";
    public const string UC_Bomb_Used = "UC_Bomb_Used";
    public const string CP_CoinWall_Used = "CP_CoinWall_Used";
    public const string CP_Bonus_Used = "CP_Bonus_Used";
    public const string CP_Shake_Used = "CP_Shake_Used";
    public const string CP_GiantCoin_Used = "CP_GiantCoin_Used";
    public const string AW_MightyMallet_Used = "AW_MightyMallet_Used";
    public const string AW_LuckyWhacker_Used = "AW_LuckyWhacker_Used";
    public const string AW_ZeroGravity_Used = "AW_ZeroGravity_Used";
    public const string HH_TimeBall_Used = "HH_TimeBall_Used";
    public const string HH_DoubleScore_Used = "HH_DoubleScore_Used";
    public const string HH_BigHoop_Used = "HH_BigHoop_Used";
    public const string UC_Prize_Earned = "UC_Prize_Earned";
    public const string CP_Prize_Earned = "CP_Prize_Earned";
    public const string AW_Prize_Earned = "AW_Prize_Earned";
    public const string HH_Prize_Earned = "HH_Prize_Earned";
    public const string OC_Prize_Earned = "OC_Prize_Earned";
    public const string OC_Belt_Prize_Earned = "OC_Belt_Prize_Earned";
    public const string UC_Asteroid = "UC_Asteroid";
    public const string OC_SushiCoin = "OC_SushiCoin";
    public const string CP_Coins_Earned = "CP_Coins_Earned";
    public const string CP_Coins_Simultaneous = "CP_Coins_Simultaneous";
    public const string CP_Giant_Coins_Earned = "CP_Giant_Coins_Earned";
    public const string AW_Alien_Hits = "AW_Alien_Hits";
    public const string AW_Max_Score = "AW_Max_Score";
    public const string AW_Max_Level = "AW_Max_Level";
    public const string AW_Level_50_Clean = "AW_Level_50_Clean";
    public const string HH_Balls_Shot = "HH_Balls_Shot";
    public const string HH_Max_Score = "HH_Max_Score";
    public const string HH_Max_Level = "HH_Max_Level";
    public const string Coins_Earned = "Coins_Earned";
    public const string Bonus_Round_Played = "Bonus_Round_Played";
    public const string Prize_Row_Fill = "Prize_Row_Fill";
    public const string Prize_Blocks_Collected = "Prize_Blocks_Collected";
    public const string Prize_Shelf_Fill = "Prize_Shelf_Fill";
    public const string Prize_Complete = "Prize_Complete";
    /// <summary>
    /// A streak counter kept by CheckDaysPlayed: set to 1 when zero, incremented after exactly one
    /// calendar day, and reset to 1 after a longer gap.
    /// </summary>
    public const string Days_Played = "Days_Played";
    /// <summary>
    /// Set to 1 when the reporter's one-hour countdown timer finishes.
    /// </summary>
    public const string One_Hour_Straight = "One_Hour_Straight";
}
