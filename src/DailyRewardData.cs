/*
 * Serializable entries: one day's reward description, cell type and key, and a sprite and
 * description for a powerup type.
 */
using UnityEngine;

[System.Serializable]
public class DailyRewardData
{
    public string description;
    public string rewardString;
    public CellType cellType;
    public string rewardClassKey;
}

[System.Serializable]
public class RewardDefinition
{
    public PowerupType type;
    public Sprite sprite;
    public string description;
}
