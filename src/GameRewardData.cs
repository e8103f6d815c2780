/*
 * Base reward record that every reward subclass extends; GameRewardList matches on key when it
 * looks up a reward.
 */
using UnityEngine;

[System.Serializable]
public class GameRewardData 
{
	public enum RewardType
    {
        General,
        Random,
        Powerup,
        Chest,
        Bundle
    }

    public string key;
    public string rewardName;
    public Sprite rewardSprite;
    public Sprite rewardParticleSprite;
    public bool isOpenable;
}
