/*
 * Checks the main menu: the four-machine carousel and its arrows, loading a machine from a cell
 * and coming back, the order in which modals queue, and the settings modal's switches, language
 * choice and link buttons. Session.Run returns everything printed, so the show output and messages
 * such as open url lines are matched as text.
 */
using System.IO;
using Lanretor.Util;
using UnityEngine;
using Xunit;

public class MenuTests
{
    const string Cells = "Menu/ScrollerContainer/Scroller/Container/";
    const string Settings = "Managers/Modals/Settings/";

    [Fact]
    public void TheArrowsMoveTheCarouselOneMachineAndWrapAmongTheMachines()
    {
        Session.StartNew();
        Assert.Contains("view Menu/ScrollerContainer/Scroller: Cell0 gs_ufo_catcher", Session.Run("show"));

        Assert.Contains("Cell1 gs_food_crane", Session.Run("click Menu/RightButton", "wait 0.5", "show"));
        Assert.Contains("Cell0 gs_ufo_catcher", Session.Run("click Menu/LeftButton", "wait 0.5", "show"));
        // Left from Cell0 wraps around to the last cell, Cell3, which holds the hoop game.
        Assert.Contains("Cell3 gs_hoop_hero", Session.Run("click Menu/LeftButton", "wait 0.5", "show"));
    }

    [Fact]
    public void ACellLoadsItsMachineAndBackSavesAndReturnsToTheLastMachine()
    {
        Session.StartNew();
        Session.Run("click Menu/RightButton", "wait 0.5");

        Assert.Contains("scene: gs_food_crane", Session.Run("click " + Cells + "Cell1/Button", "wait 0.5", "show"));
        // Loading a machine records it as LastGamePlayed, and back returns the carousel to that
        // machine's cell.
        Assert.Equal((int)GameMachine.FoodCrane, Session.Data.LastGamePlayed);

        string shown = Session.Run("back", "wait 0.5", "show");
        Assert.Contains("scene: _MainMenu", shown);
        Assert.Contains("Cell1 gs_food_crane", shown);
        // The pattern accepts a total play time under ten seconds, written as hours, minutes and
        // seconds with a fraction.
        Assert.Matches(@"total_time_played=00:00:0\d\.\d+", shown);
        Assert.True(File.Exists(Session.SaveFile));
        Assert.Empty(Debug.exceptions);
    }

    [Fact]
    public void ModalsOfOneCanvasShowOneAfterAnotherAndBackClosesTheTopOne()
    {
        Session.StartNew();
        Grid.modalManager.ShowModal(ModalGroupType.Settings);
        Grid.modalManager.ShowModal(ModalGroupType.FacebookLogin);
        // Settings and FacebookLogin share a canvas, so the second waits while the first is shown;
        // the newline limits the match to the exact modal name.
        Assert.Contains("modal: SettingsModal\n", Session.Run("wait 0.5", "show"));

        // back closes only the top modal, which lets the queued one appear.
        Assert.Contains("modal: FacebookLoginModal\n", Session.Run("back", "wait 0.5", "show"));
        Assert.Contains("modal: none", Session.Run("click Managers/Modals/FacebookLogin/FacebookLoginModal/CloseButton", "wait 0.5", "show"));
        Assert.False(Grid.modalManager.IsShowingModal());
    }

    [Fact]
    public void TheSettingsSwitchesSetTheSoundAndAreSavedWhenTheModalCloses()
    {
        Session.StartNew();
        Session.Run("click Menu/SettingsButton", "wait 0.5", "click " + Settings + "SettingsModal/MusicSwitch/Handle");
        // Clicking the music switch's handle turns music off and leaves sound effects on; closing
        // the modal stores both in the profile.
        Assert.False(Grid.soundManager.IsMusicEnabled);
        Assert.True(Grid.soundManager.IsSoundEffectEnabled);

        Session.Data.DailyRewardClaimDate = System.DateTime.Now;
        Session.Data.ReviewedVersion = "1.0";
        Session.Run("click " + Settings + "SettingsModal/CloseButton", "wait 0.5");
        Assert.False(Session.Data.IsMusicEnabled);
        Assert.True(Session.Data.IsSFXEnabled);

        Session.Run("quit");
        Session.Restart();
        string shown = Session.Run("click Menu/SettingsButton", "wait 0.5", "show");
        Assert.Contains("modal: SettingsModal\n", shown);
        Assert.Contains("MusicSwitch/OffText: OFF", shown);
        // After the restart only the music switch shows its OFF text, and logout is inactive
        // because no Facebook account is linked.
        Assert.DoesNotContain("SoundSwitch/OffText", shown);
        Assert.Contains("no active object", Session.Run("click " + Settings + "SettingsModal/FacebookLogoutButton"));
        Session.Run("click " + Settings + "SettingsModal/MusicSwitch/Handle");
        Assert.True(Grid.soundManager.IsMusicEnabled);
    }

    [Fact]
    public void TheLanguageModalRelabelsTheScreenAndKeepsTheChoice()
    {
        Session.StartNew();
        Session.Run("click Menu/SettingsButton", "wait 0.5", "click " + Settings + "SettingsModal/LanguageButton", "wait 0.5");

        string shown = Session.Run("click " + Settings + "LanguageModal/Spanish", "wait 0.5", "show");
        Assert.Contains("SettingsModal/Title: Ajustes", shown);
        Assert.Contains("SettingsModal/SelectedLanguage: SPANISH", shown);
        // The choice is stored as the SupportedLanguages value, converted to int.
        Assert.Equal((int)SupportedLanguages.Spanish, Session.Data.LanguageSetting);
    }

    [Fact]
    public void ThePrivacyPolicyAndMoreGamesButtonsOpenTheirPages()
    {
        Session.StartNew();
        // Both buttons' page requests show up as open url lines in the printed output.
        string printed = Session.Run("click Menu/SettingsButton", "wait 0.5", "click " + Settings + "SettingsModal/PrivacyPolicyButton", "click " + Settings + "SettingsModal/MoreGamesButton");
        Assert.Contains("open url: http://studio.example/privacy-policy/", printed);
        Assert.Contains("open url: https://play.google.com/store/apps/dev?id=DEVELOPER_ID&hl=en", printed);
    }
}
