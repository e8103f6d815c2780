/*
 * Extends the shared reward fields with the bundle shop item for this reward.
 */
using UnityEngine;

[System.Serializable]
public class BundleRewardData : GameRewardData
{
    public BundleShopItem bundle;
}
