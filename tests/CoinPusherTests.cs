/*
 * Drives the coin pusher scene through UI clicks and simulated trigger and collision events sent
 * by Session.Run. It then checks coins, stats, the items under Machine/Items and the powerup
 * stock. Items placed in the scene have plain names such as Coin, while spawned ones end in
 * (Clone), and Count tells them apart by exact name among the direct children of Items. A new
 * profile holds 150 coins, as the asserts show: collecting one coin gives 151. Bed state and the
 * pusher's phase are saved into Session.Data on leaving and restored on the next visit.
 */
using System.Linq;
using CoinDozer;
using UnityEngine;
using Xunit;

public class CoinPusherTests
{
    const string Pusher = "gs_coin_pusher/";
    const string Items = Pusher + "Machine/Items";

    static void Enter()
    {
        // The half-second wait lets the scene finish starting before any clicks are sent.
        Grid.gameManager.LoadScene("gs_coin_pusher");
        Session.Run("wait 0.5");
    }

    static int Count(string key) { return GameObject.Find(Items).transform.Cast<Transform>().Count(t => t.name == key); }

    [Fact]
    public void ADropSpendsACoinWithinTheStockAndTheStockRefills()
    {
        Session.StartNew();
        Enter();
        int coins = Count("Coin(Clone)");
        // Four clicks, yet only three coins are spent (150 to 147) and three clones appear, so the
        // fourth drop exceeds the stock and does nothing; after another 0.5 s the stock has
        // refilled and one more click spends one coin, 147 to 146.
        Session.Run("click " + Pusher + "UI/DropButton", "click " + Pusher + "UI/DropButton", "click " + Pusher + "UI/DropButton", "click " + Pusher + "UI/DropButton", "wait 1.8");
        Assert.Equal(147, Session.Data.Coins);
        Assert.Equal(coins + 3, Count("Coin(Clone)"));

        Session.Run("wait 0.5", "click " + Pusher + "UI/DropButton", "wait 0.6");
        Assert.Equal(146, Session.Data.Coins);
    }

    [Fact]
    public void WithNoCoinsTheDropShowsTheNoCoinsWarning()
    {
        Session.StartNew();
        // With zero coins the drop opens the warning modal instead of spending.
        Grid.coinManager.SetCoin(0);
        Enter();
        Assert.Contains("modal: NoCoinsWarningModal", Session.Run("click " + Pusher + "UI/DropButton", "wait 0.5", "show"));
    }

    [Fact]
    public void TheFrontCollectorPaysCoinsAndRecordsPrizesWhileTheSidesLoseThem()
    {
        Session.StartNew();
        Enter();
        // A trigger names the collider first and the item second; a coin at the front collector
        // pays one coin, shown as a +1 banner, and counts in CP_Coins_Earned.
        Assert.Contains("CoinBanner(Clone)/Text: +1", Session.Run("trigger " + Pusher + "Collector " + Items + "/Coin", "show"));
        Assert.Equal(151, Session.Data.Coins);
        Assert.Equal(1, Session.Data.GetStat(StatConstants.CP_Coins_Earned));

        // A prize pays no coins; it only marks the key collected and counts CP_Prize_Earned, so
        // coins stay at 151.
        Session.Run("trigger " + Pusher + "Collector " + Items + "/cp_mayan_mask", "wait 0.1");
        Assert.True(Session.Data.HasCollectedPrize("cp_mayan_mask"));
        Assert.Equal(1, Session.Data.GetStat(StatConstants.CP_Prize_Earned));
        Assert.Equal(151, Session.Data.Coins);

        int before = Count("Coin");
        // The side edge removes the coin from the bed without paying anything.
        Session.Run("trigger " + Pusher + "LeftEdge " + Items + "/Coin", "wait 0.1");
        Assert.Equal(before - 1, Count("Coin"));
        Assert.Equal(151, Session.Data.Coins);
    }

    [Fact]
    public void ScoringReleasesAPrizeAndALowBedIsRefilled()
    {
        Session.StartNew();
        Enter();
        // Ten collected coins score enough to release prizes: three prize items appear, 20 plain
        // coins remain, and 1.5 s later ten cloned coins have been spawned to refill the bed.
        for (int i = 0; i < 10; i++) Session.Run("trigger " + Pusher + "Collector " + Items + "/Coin");
        Session.Run("wait 0.1");
        Assert.Equal(3, GameObject.Find(Items).GetComponentsInChildren<DozerItem>().Count(item => item.isPrize));
        Assert.Equal(20, Count("Coin"));

        Session.Run("wait 1.5");
        Assert.Equal(10, Count("Coin(Clone)"));
    }

    [Fact]
    public void EachPrizeOfABatchCountsAgainstThePrizeLimit()
    {
        Session.StartNew();
        Enter();
        DozerPrizeManager prizes = GameObject.Find(Pusher + "Machine/ItemSpawner").GetComponent<DozerPrizeManager>();
        // Setting both score thresholds to 1 lets each scored coin spawn a prize, leaving the
        // prize limit as the only bound on the bed.
        prizes.scoreBeforeFirstPrizeSpawn = prizes.scoreBeforePrizeSpawn = 1;
        for (int i = 0; i < 5; i++) Session.Run("trigger " + Pusher + "Collector " + Items + "/Coin");
        // Two prizes are collected between the coin batches, and the bed must end with five
        // prizes, which holds only if each prize of a batch counts against the limit.
        Session.Run("trigger " + Pusher + "Collector " + Items + "/cp_mayan_mask", "trigger " + Pusher + "Collector " + Items + "/cp_idol");
        for (int i = 0; i < 2; i++) Session.Run("trigger " + Pusher + "Collector " + Items + "/Coin");
        Session.Run("wait 0.1");
        Assert.Equal(5, GameObject.Find(Items).GetComponentsInChildren<DozerItem>().Count(item => item.isPrize));
    }

    [Fact]
    public void EveryItemWithAChanceCanBeDrawn()
    {
        var dozerData = ScriptableObject.CreateInstance<DozerItemData>();
        var prizeData = ScriptableObject.CreateInstance<PrizeItemData>();
        // Both lists get two items of equal chance, and RecalculateTotal must run after the list
        // is assigned and before drawing.
        dozerData.itemList = prizeData.itemList = new System.Collections.Generic.List<PrizeItem> { new PrizeItem { key = "a", chance = 1, isPrize = true }, new PrizeItem { key = "b", chance = 1, isPrize = true } };
        dozerData.RecalculateTotal();
        prizeData.RecalculateTotal();
        // Two hundred draws from each of the four draw methods must return both keys; with equal
        // chances, the odds of missing one are 2 in 2^200.
        foreach (System.Func<PrizeItem> draw in new System.Func<PrizeItem>[] { dozerData.RandomItem, dozerData.RandomPrize, prizeData.RandomItem, prizeData.RandomPrize })
            Assert.Equal(new[] { "a", "b" }, Enumerable.Range(0, 200).Select(_ => draw().key).Distinct().OrderBy(k => k));
    }

    static void UsePowerup(PowerupType type) { Session.Run("click " + Pusher + "UI/" + type, "wait 0.1"); }

    [Fact]
    public void TheCoinWallTakesOneFromStockRisesAndCanBeUsedAgainAfterIt()
    {
        Session.StartNew();
        // Two walls in stock: the first use leaves 1 and enables the wall's collider, and a second
        // use while it is up spends nothing; after 11 s the wall is down, so the third use spends
        // the last one and the stat counts 2.
        Grid.powerupManager.AddPowerup(PowerupType.CP_CoinWall, 2);
        Enter();
        UsePowerup(PowerupType.CP_CoinWall);
        Session.Run("wait 0.6");
        Assert.Equal(1, Grid.powerupManager.GetCount(PowerupType.CP_CoinWall));
        Assert.True(GameObject.Find(Pusher + "Machine/CoinWall/Left").GetComponent<Collider>().enabled);
        UsePowerup(PowerupType.CP_CoinWall);
        Assert.Equal(1, Grid.powerupManager.GetCount(PowerupType.CP_CoinWall));

        Session.Run("wait 11");
        Assert.False(GameObject.Find(Pusher + "Machine/CoinWall/Left").GetComponent<Collider>().enabled);
        UsePowerup(PowerupType.CP_CoinWall);
        Assert.Equal(0, Grid.powerupManager.GetCount(PowerupType.CP_CoinWall));
        Assert.Equal(2, Session.Data.GetStat(StatConstants.CP_CoinWall_Used));
    }

    [Fact]
    public void TheBonusDividersDoubleWhatPassesWhileTheyAreUp()
    {
        Session.StartNew();
        Grid.powerupManager.AddPowerup(PowerupType.CP_Bonus, 1);
        Enter();
        UsePowerup(PowerupType.CP_Bonus);
        // A coin passing a bonus collector while the dividers are up and then collected at the
        // front pays 2 instead of 1, so coins go from 150 to 152.
        Session.Run("wait 0.6", "trigger " + Pusher + "Machine/BonusDividers/BonusCollectors/BonusCollector " + Items + "/Coin", "trigger " + Pusher + "Collector " + Items + "/Coin");
        Assert.Equal(152, Session.Data.Coins);
    }

    [Fact]
    public void TheShakeAndTheGiantCoinRunTheirEffectsAndAnEmptyStockShowsTheWarning()
    {
        Session.StartNew();
        Grid.powerupManager.AddPowerup(PowerupType.CP_Shake, 1);
        Grid.powerupManager.AddPowerup(PowerupType.CP_GiantCoin, 1);
        Enter();
        UsePowerup(PowerupType.CP_Shake);
        Assert.Equal(1, Session.Data.GetStat(StatConstants.CP_Shake_Used));
        Rigidbody[] bed = GameObject.Find(Items).GetComponentsInChildren<Rigidbody>();
        // item.forces records the forces applied to each rigidbody; the shake adds exactly one,
        // (0, 2, -2), to every bed item.
        Assert.All(bed, item => Assert.Equal(new Vector3(0, 2, -2), Assert.Single(item.forces)));
        UsePowerup(PowerupType.CP_GiantCoin);
        Assert.Equal(1, Count("GiantCoin(Clone)"));
        // The giant coin is placed just above the floor, and a floor collision sent with 0 -8 0
        // lands it; the landing adds further forces to at least one bed item.
        GameObject.Find(Items + "/GiantCoin(Clone)").transform.position = new Vector3(0, 0.1f, 0);
        Session.Run("collide " + Items + "/GiantCoin(Clone) " + Pusher + "Machine/Floor 0 -8 0");
        Assert.Contains(bed, item => item.forces.Count > 1);
        Session.Run("trigger " + Pusher + "Collector " + Items + "/GiantCoin(Clone)");
        // Collecting the giant coin pays 10 (150 to 160) and counts CP_Giant_Coins_Earned.
        Assert.Equal(160, Session.Data.Coins);
        Assert.Equal(1, Session.Data.GetStat(StatConstants.CP_Giant_Coins_Earned));

        Session.Run("wait 2.5");
        // With the single Shake already spent, clicking it opens the powerup shop info modal
        // instead of shaking.
        Assert.Contains("modal: PowerupShopItemInfoModal", Session.Run("click " + Pusher + "UI/CP_Shake", "wait 0.5", "show"));
    }

    [Fact]
    public void TheBedAndThePushersPhaseAreKeptAcrossVisitsAndRestarts()
    {
        Session.StartNew();
        Enter();
        Session.Run("trigger " + Pusher + "Collector " + Items + "/Coin", "wait 1");
        // Items are sorted by name, then by x, so the lists compare regardless of child order.
        var before = GameObject.Find(Items).transform.Cast<Transform>().Select(t => (t.name, t.position)).OrderBy(i => i.name).ThenBy(i => i.position.x).ToList();
        float phase = UnityEngine.Object.FindObjectOfType<CoinDozer.Pusher>().GetLerpTime();
        Session.Run("back", "wait 0.5");
        // Leaving saves the 31 bed items and a LerpTime no smaller than the phase read before.
        Assert.Equal(31, Session.Data.CoinDozerItems.Count);
        Assert.True(Session.Data.LerpTime >= phase);

        Session.Run("quit");
        Session.Restart();
        Enter();
        var after = GameObject.Find(Items).transform.Cast<Transform>().Select(t => (t.name, t.position)).OrderBy(i => i.name).ThenBy(i => i.position.x).ToList();
        // Restored items are spawned, so (Clone) is stripped from the names before comparing; the
        // pusher must resume within one unit of the saved phase.
        Assert.Equal(before.Select(i => (i.name.Replace("(Clone)", ""), i.position)), after.Select(i => (i.name.Replace("(Clone)", ""), i.position)));
        Assert.InRange(UnityEngine.Object.FindObjectOfType<CoinDozer.Pusher>().GetLerpTime() - Session.Data.LerpTime, 0f, 1f);
    }
}
