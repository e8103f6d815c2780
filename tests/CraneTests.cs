/*
 * Plays the two claw machines through their UI and simulated trigger events, checking coin
 * charges, stats, the claw's position and the saved item lists. The UFO catcher steers with one
 * button whose label goes from FORWARD to RIGHT before the drop, while the food crane steers with
 * a joystick. A round costs 5 of the 150 coins a new profile holds. Items reaching a Chute pay
 * coins or record prizes, and each machine saves its items into its own list in Session.Data when
 * left.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class CraneTests
{
    const string Ufo = "gs_ufo_catcher/";
    const string Food = "gs_food_crane/";

    static void Enter(string machine)
    {
        // The constants end in a slash for building paths, so the slash is trimmed to get the
        // scene name.
        Grid.gameManager.LoadScene(machine.TrimEnd('/'));
        Session.Run("wait 0.5");
    }

    /// <summary>
    /// The arm's world position is compared before and after each move.
    /// </summary>
    static Vector3 Arm(string machine) { return GameObject.Find(machine + "Claw/Arm").transform.position; }

    /// <summary>Forward, right, then the drop, with the item touched by both fingers on the way down.</summary>
    static void PlayRound(string item)
    {
        string button = Ufo + "UI/CraneButton";
        Session.Run("press " + button, "wait 0.3", "release " + button, "press " + button, "wait 0.3", "release " + button, "press " + button, "release " + button, "wait 1");
        Session.Run("trigger " + Ufo + "Claw/Arm/Finger0 " + Ufo + "Items/" + item, "trigger " + Ufo + "Claw/Arm/Finger1 " + Ufo + "Items/" + item, "wait 5");
    }

    [Fact]
    public void AMoveCostsCoinsTheButtonSteersAndTheGrabCarriesTheItemToTheChute()
    {
        Session.StartNew();
        Enter(Ufo);
        Vector3 start = Arm(Ufo);
        string button = Ufo + "UI/CraneButton";
        // The first press and release starts a round: 5 coins are charged, the arm moves forward
        // only (z up, x unchanged), and the button then reads RIGHT.
        Session.Run("press " + button, "wait 0.3", "release " + button);
        Assert.Equal(145, Session.Data.Coins);
        Assert.True(Arm(Ufo).z > start.z && Arm(Ufo).x == start.x);
        Assert.Contains("CraneButton/Label: RIGHT", Session.Run("show"));
        float z = Arm(Ufo).z;
        Session.Run("press " + button, "wait 0.3", "release " + button);
        // The second press moves the arm right only: x rises while z is kept.
        Assert.True(Arm(Ufo).x > start.x && Arm(Ufo).z == z);

        Vector3 grabbedAt = Arm(Ufo), coin = GameObject.Find(Ufo + "Items/Coin").transform.position;
        // The third press drops the claw, and while it runs the powerup menu button refuses
        // clicks.
        Session.Run("press " + button, "release " + button, "wait 1");
        Assert.Contains("not clickable", Session.Run("click " + Ufo + "UI/PowerupMenu/Button"));
        // Touching the coin with both fingers grabs it; after 5 s its horizontal offset must equal
        // the arm's travel from the grab point to the drop marker, within 0.01.
        Session.Run("trigger " + Ufo + "Claw/Arm/Finger0 " + Ufo + "Items/Coin", "trigger " + Ufo + "Claw/Arm/Finger1 " + Ufo + "Items/Coin", "wait 5");
        Vector3 carried = GameObject.Find(Ufo + "Items/Coin").transform.position - coin;
        Vector3 travel = GameObject.Find(Ufo + "Claw/DropMarker").transform.position - grabbedAt;
        Assert.True(Vector3.Distance(new Vector3(carried.x, 0, carried.z), new Vector3(travel.x, 0, travel.z)) < 0.01f);
        Assert.Contains("CraneButton/Label: FORWARD", Session.Run("show"));
        // Still 145, because the round is charged once at its start; no FixedJoint remains, so the
        // grab was released after the drop.
        Assert.Equal(145, Session.Data.Coins);
        Assert.Equal(1, Session.Data.GetStat(StatConstants.UC_Play));
        Assert.Empty(Object.FindObjectsOfType<FixedJoint>());
    }

    [Fact]
    public void WithTooFewCoinsTheButtonShowsTheNoCoinsWarning()
    {
        Session.StartNew();
        // Three coins are fewer than the 5 a move costs, so the press opens the warning and
        // charges nothing.
        Grid.coinManager.SetCoin(3);
        Enter(Ufo);
        Assert.Contains("modal: NoCoinsWarningModal", Session.Run("press " + Ufo + "UI/CraneButton", "wait 0.5", "show"));
        Assert.Equal(3, Session.Data.Coins);
    }

    [Fact]
    public void TheChuteCollectsCoinsForTheirValueAndPrizesAsRecordsOrDuplicateCoins()
    {
        Session.StartNew();
        Enter(Ufo);
        // CoinCoinMoon pays 20 (150 to 170) and counts UC_Asteroid.
        Session.Run("trigger " + Ufo + "Chute " + Ufo + "Items/CoinCoinMoon", "wait 0.2");
        Assert.Equal(170, Session.Data.Coins);
        Assert.Equal(1, Session.Data.GetStat(StatConstants.UC_Asteroid));

        // The first prize of a key is only recorded; a second of the same key pays 5 instead (170
        // to 175) and raises its quantity to 2.
        Session.Run("trigger " + Ufo + "Chute " + Ufo + "Items/uc_robot", "wait 0.2");
        Assert.True(Session.Data.HasCollectedPrize("uc_robot"));
        Assert.Equal(1, Session.Data.GetStat(StatConstants.UC_Prize_Earned));
        Assert.Equal(170, Session.Data.Coins);

        Session.Run("trigger " + Ufo + "Chute " + Ufo + "Items/uc_robot", "wait 0.2");
        Assert.Equal(175, Session.Data.Coins);
        Assert.Equal(2, Session.Data.CollectedPrizes.Single(p => p.Key == "uc_robot").Qty);
    }

    [Fact]
    public void InstaPrizeThrowsTheTappedItemIntoTheChute()
    {
        Session.StartNew();
        Grid.powerupManager.AddPowerup(PowerupType.UC_InstaPrize, 1);
        Enter(Ufo);
        // Using InstaPrize spends the single one in stock and disables the crane button until the
        // effect ends.
        Session.Run("click " + Ufo + "UI/PowerupMenu/Button", "click " + Ufo + "UI/PowerupMenu/Menu/UC_InstaPrize");
        Assert.Equal(0, Grid.powerupManager.GetCount(PowerupType.UC_InstaPrize));
        Assert.False(GameObject.Find(Ufo + "UI/CraneButton").GetComponent<UnityEngine.UI.Button>().interactable);

        // aim directs the next touch at the rocket; after the tap and 6 s the rocket sits exactly
        // at InstaDropPoint and the button is active again.
        Session.Run("aim " + Ufo + "Items/uc_rocket", "click " + Ufo + "UI/Instaprize/TouchLayer", "wait 6", "aim");
        Assert.Equal(GameObject.Find(Ufo + "InstaDropPoint").transform.position, GameObject.Find(Ufo + "Items/uc_rocket").transform.position);
        Assert.True(GameObject.Find(Ufo + "UI/CraneButton").GetComponent<UnityEngine.UI.Button>().interactable);
    }

    [Fact]
    public void TheMagnetClaimsTheCoinsItHoldsAtTheChute()
    {
        Session.StartNew();
        Grid.powerupManager.AddPowerup(PowerupType.UC_Magnet, 1);
        Enter(Ufo);
        Session.Run("click " + Ufo + "UI/PowerupMenu/Button", "click " + Ufo + "UI/PowerupMenu/Menu/UC_Magnet");
        string button = Ufo + "UI/CraneButton";
        // With the magnet on, three press and release pairs run a round; the items touched by the
        // magnet are paid at the chute: 145 plus 25, which is CoinCoinMoon's 20 and 5 for Coin.
        Session.Run("press " + button, "release " + button, "press " + button, "release " + button, "press " + button, "release " + button, "wait 1");
        Session.Run("trigger " + Ufo + "Claw/Arm/Magnet " + Ufo + "Items/Coin", "trigger " + Ufo + "Claw/Arm/Magnet " + Ufo + "Items/CoinCoinMoon", "wait 5");
        Assert.Equal(145 + 25, Session.Data.Coins);
        Assert.Equal(1, Session.Data.GetStat(StatConstants.UC_Magnet_Used));
    }

    [Fact]
    public void TheBombBlastsAtARandomPointAndAnEmptyStockShowsTheWarning()
    {
        Session.StartNew();
        Grid.powerupManager.AddPowerup(PowerupType.UC_Bomb, 1);
        Enter(Ufo);
        // The bomb appears at the scene root and is gone within 2.3 s, after which the crane
        // button is active.
        Session.Run("click " + Ufo + "UI/PowerupMenu/Button", "click " + Ufo + "UI/PowerupMenu/Menu/UC_Bomb", "wait 0.1");
        Assert.NotNull(GameObject.Find("Bomb(Clone)"));
        Session.Run("wait 2.2");
        Assert.Null(GameObject.Find("Bomb(Clone)"));
        Assert.True(GameObject.Find(Ufo + "UI/CraneButton").GetComponent<UnityEngine.UI.Button>().interactable);

        // With the stock empty, the same menu item opens the no-powerups info modal; buying there
        // costs 50 (150 to 100) and adds one bomb.
        Assert.Contains("modal: PowerupShopItemInfoModal", Session.Run("click " + Ufo + "UI/PowerupMenu/Button", "click " + Ufo + "UI/PowerupMenu/Menu/UC_Bomb", "wait 0.5", "show"));
        Assert.Contains("modal: none", Session.Run("click Managers/Modals/NoPowerupsWarning/PowerupShopItemInfoModal/BuyButton", "wait 3", "show"));
        Assert.Equal(100, Session.Data.Coins);
        Assert.Equal(1, Grid.powerupManager.GetCount(PowerupType.UC_Bomb));
        Assert.Empty(Debug.exceptions);
    }

    [Fact]
    public void TheMachinesItemsAreKeptAcrossVisitsAndRestarts()
    {
        Session.StartNew();
        Enter(Ufo);
        Session.Run("trigger " + Ufo + "Chute " + Ufo + "Items/uc_robot", "wait 0.2");
        // Sorting by name makes the comparison ignore child order; back then saves the 7 items on
        // the bed.
        var before = GameObject.Find(Ufo + "Items").transform.Cast<Transform>().Select(t => (t.name, t.position)).OrderBy(i => i.name).ToList();
        Session.Run("back", "wait 0.5");
        Assert.Equal(7, Session.Data.CraneItems.Count);

        Session.Run("quit");
        Session.Restart();
        Enter(Ufo);
        var after = GameObject.Find(Ufo + "Items").transform.Cast<Transform>().Select(t => (t.name, t.position)).OrderBy(i => i.name).ToList();
        Assert.Equal(before, after);
    }

    [Fact]
    public void TheFoodCraneSteersWithTheJoystickAndKeepsItsOwnItemsAndStats()
    {
        Session.StartNew();
        Enter(Food);
        Vector3 start = Arm(Food);
        // Dragging the joystick by (100, 100) for half a second moves the arm in both x and z.
        Session.Run("press " + Food + "UI/Joystick", "drag " + Food + "UI/Joystick 100 100", "wait 0.5", "release " + Food + "UI/Joystick");
        Assert.True(Arm(Food).x > start.x && Arm(Food).z > start.z);

        Session.Run("press " + Food + "UI/CraneButton", "release " + Food + "UI/CraneButton", "wait 0.5");
        Assert.Equal(145, Session.Data.Coins);
        // The food crane charges the same 5 coins but counts its own OC stats.
        Assert.Equal(1, Session.Data.GetStat(StatConstants.OC_Play));
        Session.Run("trigger " + Food + "Chute " + Food + "Items/oc_sushi", "wait 6");
        Assert.Equal(1, Session.Data.GetStat(StatConstants.OC_Prize_Earned));
        Session.Run("back", "wait 0.5");
        // Only FoodCraneItems is filled while the UFO list stays empty, and the food list survives
        // a restart.
        Assert.Equal(7, Session.Data.FoodCraneItems.Count);
        Assert.Empty(Session.Data.CraneItems);

        Session.Run("quit");
        Session.Restart();
        Assert.Equal(7, Session.Data.FoodCraneItems.Count);
    }
}
