/*
 * Serializable records that describe each achievement: the stats it tracks with their required
 * amounts, whether all of them must be met, and an id for each platform.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class AchievementData
{
    public string name;
    public string key;
    public string description;
    public List<StatData> statTracked;
    /// <summary>
    /// When true, every tracked stat must reach its amount. When false, any one stat reaching its
    /// amount is enough.
    /// </summary>
    public bool requireAllStats;
    public string appleId;
    public string googleId;
}

[Serializable]
public class StatData
{
    public string key;
    public int amountRequired;
}
