/*
 * These are xUnit tests for the in-game shop. Each test starts a fresh session with
 * Session.StartNew, drives the UI with text commands such as click, wait, drag, back and show, and
 * then checks the scene text that show prints or the saved data in Session.Data. Static switches
 * on UnityPurchasing, PlayFabClientAPI and AndroidJavaClass decide whether store payments, receipt
 * checks and videos succeed. Dispose resets them, so each test starts from the failing defaults
 * unless it turns them on.
 */
using System;
using System.Linq;
using PlayFab;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class ShopTests : IDisposable
{
    /// <summary>
    /// These are path prefixes of the shop's list cells and purchase modals, as they appear in the
    /// text printed by show and in click targets.
    /// </summary>
    const string Cells = "Shop/Scroller/Container/";
    const string Purchase = "Managers/Modals/PurchaseShopItem/";

    /// <summary>
    /// xUnit makes a new instance for each test and calls Dispose after it, so switches turned on
    /// in one test never reach the next.
    /// </summary>
    public void Dispose()
    {
        UnityPurchasing.PaymentsSucceed = false;
        PlayFabClientAPI.ReceiptsPass = false;
        AndroidJavaClass.VideoFails = false;
    }

    /// <summary>
    /// The membership badge in the menu opens the shop, and the half-second wait lets the shop
    /// scene finish loading before later commands look for its objects.
    /// </summary>
    static void OpenShop()
    {
        Session.Run("click Menu/MembershipBadge/Button", "wait 0.5");
    }

    [Fact]
    public void TheShopOpensFromTheMenuCellAndAMachineAndCloseOrBackUnloadsAndSaves()
    {
        Session.StartNew();
        Session.SwipeMenu(-5400);
        Assert.Contains("scene: _MainMenu + gs_shop", Session.Run("click Menu/ScrollerContainer/Scroller/Container/Cell5/Button", "wait 0.5", "show"));
        // The save file is deleted here, so the Exists check after closing proves that closing the
        // shop wrote it again.
        System.IO.File.Delete(Session.SaveFile);
        Session.Data.Coins = 99;
        Assert.Contains("scene: _MainMenu\n", Session.Run("click Shop/CloseButton", "wait 0.5", "show"));
        Assert.True(System.IO.File.Exists(Session.SaveFile));

        Session.SwipeMenu(5400);
        Session.Run("click Menu/ScrollerContainer/Scroller/Container/Cell0/Button", "wait 0.5");
        Assert.Contains("scene: gs_ufo_catcher + gs_shop", Session.Run("click gs_ufo_catcher/UI/ShopButton", "wait 0.5", "show"));
        // Back closes only the shop overlay and leaves the machine scene loaded.
        Assert.Contains("scene: gs_ufo_catcher\n", Session.Run("back", "wait 0.5", "show"));
    }

    [Fact]
    public void TheRowsShowLocalisedHeadersStorePricesAndPowerupCounts()
    {
        Session.StartNew();
        Environment.SetEnvironmentVariable("ARCADE_IAP_PRICES", "coins_pack1=1.49,coins_pack2=0.01");
        Grid.powerupManager.AddPowerup(PowerupType.UC_Magnet, 4);
        OpenShop();
        string shown = Session.Run("show");
        Assert.Contains(Cells + "Cell2/Text: Coins", shown);
        Assert.Contains(Cells + "Cell3/CoinItem(Clone)/Price: $1.49", shown);
        // One coin item in the same row must show the --- placeholder instead of a price.
        Assert.Contains(Cells + "Cell3/CoinItem(Clone)/Price: ---", shown);

        Assert.Contains(Cells + "Cell2/Owned/Qty: 4", Session.Run("click Shop/Tab1", "show"));
    }

    [Fact]
    public void PowerupsBoughtWithCoinsCostTheirPriceTimesTheQuantity()
    {
        Session.StartNew();
        OpenShop();
        // The quantity starts at one and two Add clicks make it three, so a cost of 150 means 50
        // coins per magnet.
        Session.Run("click Shop/Tab1", "click " + Cells + "Cell2/Button", "wait 0.5", "click " + Purchase + "PowerupShopItemInfoModal/AddButton", "click " + Purchase + "PowerupShopItemInfoModal/AddButton");
        Assert.Contains("PowerupShopItemInfoModal/Cost: 150", Session.Run("show"));

        Session.Run("click " + Purchase + "PowerupShopItemInfoModal/BuyButton", "wait 3");
        // A fresh session holds 150 coins, and paying 150 for three magnets leaves exactly 0.
        Assert.Equal(0, Session.Data.Coins);
        Assert.Equal(3, Grid.powerupManager.GetCount(PowerupType.UC_Magnet));
    }

    [Fact]
    public void TooFewCoinsShowsTheFailureModalWhoseAdPaysCoins()
    {
        Session.StartNew();
        // Ten coins is below the 50 that one magnet costs, so Buy must fail.
        Grid.coinManager.SetCoin(10);
        OpenShop();
        Session.Run("click Shop/Tab1", "click " + Cells + "Cell2/Button", "wait 0.5", "click " + Purchase + "PowerupShopItemInfoModal/BuyButton", "wait 0.5");
        Assert.Contains("PurchasePowerupFailedModal", Session.Run("show"));
        Assert.Equal(0, Grid.powerupManager.GetCount(PowerupType.UC_Magnet));

        Session.Run("click " + Purchase + "PurchasePowerupFailedModal/WatchAdButton", "wait 3");
        // The video in the failure modal adds 20 coins, taking the balance from 10 to 30.
        Assert.Equal(30, Session.Data.Coins);
    }

    /// <summary>
    /// This opens the first coin pack, index [0] in cell 3, and presses Buy; whether the purchase
    /// works depends on the switches the caller has set.
    /// </summary>
    static void BuyCoinPack()
    {
        OpenShop();
        Session.Run("click " + Cells + "Cell3/CoinItem(Clone)[0]/Button", "wait 0.5", "click " + Purchase + "ShopItemInfoModal/BuyButton", "wait 0.5");
    }

    [Fact]
    public void AnUnpaidStorePurchaseShowsTheFailureModalAndGrantsNothing()
    {
        Session.StartNew();
        BuyCoinPack();
        Assert.Contains("PurchaseFailedModal", Session.Run("show"));
        // The balance stays at the starting 150, because payments fail by default.
        Assert.Equal(150, Session.Data.Coins);
        Assert.False(Session.Data.HasPurchasedInApp);

        // The first back closes only the failure modal, and the second unloads the shop.
        Assert.Contains("scene: _MainMenu + gs_shop\nmodal: none", Session.Run("back", "wait 0.5", "show"));
        Assert.Contains("scene: _MainMenu\n", Session.Run("back", "wait 0.5", "show"));
    }

    [Fact]
    public void APaidPurchaseWhoseReceiptFailsValidationGrantsNothing()
    {
        Session.StartNew();
        UnityPurchasing.PaymentsSucceed = true;
        BuyCoinPack();
        Assert.Contains("PurchaseFailedModal", Session.Run("show"));
        Assert.Equal(150, Session.Data.Coins);
    }

    [Fact]
    public void APaidValidatedPurchaseGrantsItsRewardAndSavesAndSyncs()
    {
        Session.StartNew();
        UnityPurchasing.PaymentsSucceed = true;
        PlayFabClientAPI.ReceiptsPass = true;
        BuyCoinPack();
        Assert.Contains("PurchaseSuccessModal", Session.Run("show"));
        // The pack adds 500 coins, taking the balance from 150 to 650.
        Assert.Equal(650, Session.Data.Coins);
        Assert.True(Session.Data.HasPurchasedInApp);
        Session.Run("wait 0.5");
        // After the half-second wait, the first stored account must hold the new balance as a
        // string.
        Assert.Equal("650", (string)Session.Accounts[0]["Data"]["Coins"]["Value"]);
    }

    [Fact]
    public void ABoughtMembershipIsSetAndTheStartsEventCommandCannotSetOne()
    {
        Session.StartNew();
        // The event command is turned away, so a membership can be set only through a paid
        // purchase.
        Assert.Contains("refused: MembershipManager.SetMembership", Session.Run("event Managers SetMembership 4"));
        Assert.Equal((int)MembershipType.None, Session.Data.MembershipType);
        UnityPurchasing.PaymentsSucceed = true;
        PlayFabClientAPI.ReceiptsPass = true;
        Environment.SetEnvironmentVariable("ARCADE_IAP_PRICES", "membership_silver=4.99");
        OpenShop();
        // The list is dragged by 1500 so that cell 8 is in view and its items are set up.
        string shown = Session.Run("press Shop/Scroller", "drag Shop/Scroller 0 1500", "release Shop/Scroller", "show");
        Assert.Contains(Cells + "Cell8/MembershipItem(Clone)/Price: $4.99", shown);
        // The price text must carry the currency symbol, not just the raw number from the
        // variable.
        Assert.DoesNotContain("MembershipItem(Clone)/Price: 4.99", shown);
        // Index [1] picks the second membership item in the cell, which the test expects to be
        // Silver.
        Session.Run("click " + Cells + "Cell8/MembershipItem(Clone)[1]/Button", "wait 0.5", "click " + Purchase + "ShopItemInfoModal/BuyButton", "wait 0.5");
        Assert.Equal((int)MembershipType.Silver, Session.Data.MembershipType);
        Assert.Equal(DateTime.Today, Session.Data.MembershipStartDate.Date);
    }

    [Fact]
    public void TheDaysBundleStaysAllDayAndABoughtOneIsNotShownAgain()
    {
        Session.StartNew();
        Assert.Equal("bundle_starter", Session.Data.LastBundleShown.itemId);
        Session.Run("quit");
        Session.Restart();
        Assert.Equal("bundle_starter", Session.Data.LastBundleShown.itemId);

        UnityPurchasing.PaymentsSucceed = true;
        PlayFabClientAPI.ReceiptsPass = true;
        OpenShop();
        // The daily reward modal opens over the shop and has to be closed before the bundle cell
        // can take clicks.
        Session.Run("click Managers/Modals/DailyReward/DailyRewardModal/CloseButton", "wait 0.5", "click " + Cells + "Cell1/Button", "wait 0.5", "click " + Purchase + "ShopItemInfoModal/BuyButton", "wait 0.5");
        Assert.Equal("bundle_starter", Session.Data.PurchasedBundleItems.Single().bundleItem.itemId);
        // Once the bundle is bought its row is dropped, which leaves the first group of the first
        // tab empty.
        Assert.Empty(Grid.shopManager.shopData.tabs[0].groups[0].rows);
        Assert.Equal(10, Enum.GetValues(typeof(PowerupType)).Cast<PowerupType>().Sum(p => Grid.powerupManager.GetCount(p)));

        // The purchase is backdated by one day and the last shown bundle by two, so the restart
        // treats it as a new day and picks a different bundle.
        Session.Data.PurchasedBundleItems.Single().purchaseDate = DateTime.Now.AddDays(-1);
        Session.Data.LastBundleShown.dateShown = DateTime.Now.AddDays(-2);
        Session.Run("quit");
        Session.Restart();
        Assert.Equal("bundle_ufo_catcher", Session.Data.LastBundleShown.itemId);
    }

    [Fact]
    public void ThePiggyBankFillsShowsItsCoinsAndBuyingEmptiesIt()
    {
        Session.StartNew();
        // With a half-second countdown starting from zero, waiting 1.1 seconds lets the timer fill
        // the bank, and pausing it keeps the count at 20.
        Grid.piggyBankTimer.timer.countdownTime = 0.5f;
        Grid.piggyBankTimer.timer.Timer = 0;
        Session.Run("wait 1.1");
        Grid.piggyBankTimer.timer.PauseTimer();
        Assert.Equal(20, Session.Data.PiggyBankCoins);
        OpenShop();
        Assert.Contains(Cells + "Cell4/PiggyBankItem(Clone)/Inside: 20", Session.Run("show"));
        Assert.Contains("PiggyBankShopItemInfoModal/PiggyBank/Coins: 20 inside", Session.Run("click " + Cells + "Cell4/PiggyBankItem(Clone)/Button", "wait 0.5", "show"));

        UnityPurchasing.PaymentsSucceed = true;
        PlayFabClientAPI.ReceiptsPass = true;
        Session.Run("click " + Purchase + "PiggyBankShopItemInfoModal/BuyButton", "wait 0.5");
        // Buying the bank pays its 20 coins on top of the starting 150, which gives 170, and then
        // empties it.
        Assert.Equal(170, Session.Data.Coins);
        Assert.Equal(0, Session.Data.PiggyBankCoins);
    }

    [Fact]
    public void ASocialPromoOpensItsPageAndPaysOnceBackInTheGame()
    {
        Session.StartNew();
        OpenShop();
        Assert.Contains("open url: https://www.facebook.com/studio", Session.Run("click Shop/Tab2", "click " + Cells + "Cell1/Button"));
        // Pause and resume stand for leaving the game to visit the page and coming back, and that
        // return is when the 100 coins are paid.
        Session.Run("pause", "resume");
        Assert.Equal(250, Session.Data.Coins);
        Session.Run("click " + Cells + "Cell1/Button", "pause", "resume");
        // A second visit pays nothing, because the reward is given only once.
        Assert.Equal(250, Session.Data.Coins);
    }

    [Fact]
    public void AWatchAdPromoPaysAfterTheAd()
    {
        Session.StartNew();
        OpenShop();
        Session.Run("click Shop/Tab2", "click " + Cells + "Cell3/Button", "wait 0.5");
        // The ad pays 20 coins, taking the balance from 150 to 170.
        Assert.Equal(170, Session.Data.Coins);
    }
}
