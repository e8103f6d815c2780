/*
 * Drives the game through scripted Session steps and checks the ad flows: a failing video,
 * interstitials on exits from a machine, and the back key in the menu. Each test starts a fresh
 * session and asserts on the text that Session.Run returns. VideoFails is a static switch shared
 * by all tests, so the first test clears it in finally to keep later tests from seeing failing
 * videos.
 */
using UnityEngine;
using Xunit;

public class AdTests
{
    const string Modals = "Managers/Modals/";

    [Fact]
    public void AFailedVideoAsksForPermissionFirstThenShowsTheFailureModalWhoseClosingRunsTheCallersFailure()
    {
        Session.StartNew();
        Grid.gameManager.LoadScene("gs_hoop_hero");
        AndroidJavaClass.VideoFails = true;
        try
        {
            // The first press only brings up the permission request; the failure modal appears on
            // the second press below.
            Session.Run("wait 31.5", "click gs_hoop_hero/UI/ContinuePanel/AdButton", "wait 0.2");
            Assert.Contains("modal: GrantPermissionInfoModal", Session.Run("show"));
            Session.Run("click " + Modals + "GrantPermission/GrantPermissionInfoModal/CloseButton", "wait 0.5");

            string shown = Session.Run("click gs_hoop_hero/UI/ContinuePanel/AdButton", "wait 0.2", "show");
            Assert.Contains("modal: AdFailedModal", shown);
            Assert.Contains("scene: gs_hoop_hero", shown);
            Assert.Contains("scene: _MainMenu", Session.Run("click " + Modals + "AdFailed/AdFailedModal/CloseButton", "wait 0.5", "show"));
        }
        finally { AndroidJavaClass.VideoFails = false; }
    }

    [Fact]
    public void EveryThirdExitFromAMachineShowsAnInterstitialUnlessThePlayerHasBoughtInApp()
    {
        Session.StartNew();
        string log = "";
        for (int exit = 0; exit < 3; exit++) log += Session.Run("click Menu/ScrollerContainer/Scroller/Container/Cell0/Button", "wait 0.5", "back", "wait 0.5");
        // Splitting on the marker gives one more piece than there are matches, so one interstitial
        // yields two pieces.
        Assert.Equal(1, log.Split("ad network: interstitial").Length - 1);

        Session.Data.HasPurchasedInApp = true;
        log = "";
        for (int exit = 0; exit < 3; exit++) log += Session.Run("click Menu/ScrollerContainer/Scroller/Container/Cell0/Button", "wait 0.5", "back", "wait 0.5");
        Assert.DoesNotContain("ad network: interstitial", log);
    }

    [Fact]
    public void BackInTheMenuWithNoModalSendsTheAppToTheBackground()
    {
        Session.StartNew();
        Assert.Contains("moveTaskToBack(True)", Session.Run("back", "wait 0.2"));
        Assert.Contains("scene: _MainMenu", Session.Run("show"));
    }
}
