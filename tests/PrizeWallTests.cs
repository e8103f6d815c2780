/*
 * Exercises the prize wall scene: prizes collected through Grid.prizeManager, paging between two
 * racks by button and by flick, inspecting a prize and backing out. A tap is a press and release
 * on UI/PanControl while "aim" points at a prize object. Each test starts a new profile first.
 */
using UnityEngine;
using Xunit;

public class PrizeWallTests
{
    const string Wall = "gs_prize_wall/";

    /// <summary>
    /// Collects two prizes and loads the wall scene directly, bypassing the menu carousel.
    /// </summary>
    static void Enter()
    {
        Grid.prizeManager.CollectPrize("uc_robot");
        Grid.prizeManager.CollectPrize("cp_idol");
        Grid.gameManager.LoadScene("gs_prize_wall");
        Session.Run("wait 0.5");
    }

    [Fact]
    public void TheWallCountsTheCollectedPrizesAndMovesRackByRack()
    {
        Session.StartNew();
        Grid.prizeManager.CollectPrize("uc_robot");
        // A 4320-pixel swipe left brings Cell4, the wall's entry, within reach.
        Session.SwipeMenu(-4320);
        string shown = Session.Run("click Menu/ScrollerContainer/Scroller/Container/Cell4/Button", "wait 0.5", "show");
        Assert.Contains("scene: gs_prize_wall", shown);
        // One of 16 prizes is collected, and the wall opens on the first of two pages, so Previous
        // cannot be clicked.
        Assert.Contains(Wall + "UI/Gallery/Collected: 1 / 16 collected", shown);
        Assert.Contains("Pager/Page: 1 / 2", shown);
        Assert.Contains("not clickable", Session.Run("click " + Wall + "UI/Gallery/PreviousButton"));

        Assert.Contains("Pager/Page: 2 / 2", Session.Run("click " + Wall + "UI/Gallery/NextButton", "wait 1.5", "show"));
        // On page two the wall sits at x 12, compared to one decimal place.
        Assert.Equal(12f, GameObject.Find("gs_prize_wall").transform.position.x, 1);
        // A 100-pixel drag to the right flicks back to page one.
        string flicked = Session.Run("press " + Wall + "UI/PanControl", "drag " + Wall + "UI/PanControl 100 0", "release " + Wall + "UI/PanControl", "wait 1.5", "show");
        Assert.Contains("Pager/Page: 1 / 2", flicked);

        Assert.Contains("view Menu/ScrollerContainer/Scroller: Cell4 gs_prize_wall\n", Session.Run("back", "wait 0.5", "show"));
    }

    [Fact]
    public void PressingAnUnlockedPrizeInspectsItAndBackPutsItBackThenLeaves()
    {
        Session.StartNew();
        Enter();
        Transform robot = GameObject.Find("uc_robot").transform;
        Vector3 start = robot.position;
        // Tapping the unlocked robot must move it to ObservePoint, show its description and attach
        // an ObjectRotator.
        string shown = Session.Run("aim uc_robot", "press " + Wall + "UI/PanControl", "release " + Wall + "UI/PanControl", "aim", "wait 2", "show");
        Assert.Contains(Wall + "UI/Selected/Description: robot", shown);
        Assert.Equal(GameObject.Find(Wall + "ObservePoint").transform.position, robot.position);
        Assert.NotNull(robot.GetComponent<ObjectRotator>());

        Session.Run("back", "wait 2");
        Assert.Equal(start, robot.position);

        // The robot is inspected again for 4 seconds so the rotator can turn it. After backing out
        // and selecting cp_idol, the robot must be back at its start position and rest rotation.
        Quaternion rest = robot.rotation;
        Session.Run("aim uc_robot", "press " + Wall + "UI/PanControl", "release " + Wall + "UI/PanControl", "aim", "wait 4", "back");
        Session.Run("aim cp_idol", "press " + Wall + "UI/PanControl", "release " + Wall + "UI/PanControl", "aim", "wait 2");
        Assert.Equal((start, rest), (robot.position, robot.rotation));
        Assert.Contains("scene: _MainMenu", Session.Run("back", "wait 2", "back", "wait 0.5", "show"));
    }

    [Fact]
    public void ALockedPrizeDoesNotOpen()
    {
        Session.StartNew();
        Enter();
        // uc_rocket was never collected, so tapping it must show no description.
        string shown = Session.Run("aim uc_rocket", "press " + Wall + "UI/PanControl", "release " + Wall + "UI/PanControl", "aim", "wait 1", "show");
        Assert.DoesNotContain("Selected/Description", shown);
    }
}
