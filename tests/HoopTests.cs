/*
 * Plays the basketball scene through simulated touches and events. Flick picks the unthrown rack
 * ball nearest the centre and swipes up from its screen position. PathOf gives that ball a path
 * Session.Run can address, and Score and Fall send the hoop trigger and the floor collision for
 * it. The tests cover scoring, combos, the bonus round after a passed round, the continue panel
 * when the 30-second timer ends, and saving on back.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class HoopTests
{
    const string Hoop = "gs_hoop_hero/";

    static void Enter()
    {
        Grid.gameManager.LoadScene("gs_hoop_hero");
        Session.Run("wait 0.5");
    }

    static HoopGameManager Manager { get { return UnityEngine.Object.FindObjectOfType<HoopGameManager>(); } }
    static Ball[] Balls { get { return UnityEngine.Object.FindObjectsOfType<Ball>(); } }

    /// <summary>A flick up from the middle ball of the rack.</summary>
    static Ball Flick()
    {
        Ball ball = Balls.OrderBy(b => Mathf.Abs(b.transform.position.x)).First(b => !b.IsThrown);
        Vector3 screen = Camera.main.WorldToScreenPoint(ball.transform.position);
        string at = " " + (int)screen.x + " ";
        // The swipe starts on the ball, moves 50 pixels up, and after 0.1 s ends 400 pixels above
        // the start.
        Session.Run("touch began" + at + (int)screen.y, "touch moved" + at + (int)(screen.y + 50), "wait 0.1", "touch ended" + at + (int)(screen.y + 400));
        return ball;
    }

    /// <summary>The ball's path, with its index among the balls of its name.</summary>
    static string PathOf(Ball ball)
    {
        // Balls share names, so the index among same-named siblings, written as name[index], picks
        // out this one.
        int index = ball.transform.parent.Cast<Transform>().Where(t => t.name == ball.name).ToList().IndexOf(ball.transform);
        return Hoop + "Balls/" + ball.name + "[" + index + "]";
    }

    static void Score(Ball ball) { Session.Run("trigger " + Hoop + "Hoop " + PathOf(ball)); }

    static void Fall(Ball ball) { Session.Run("collide " + Hoop + "Floor " + PathOf(ball)); }

    [Fact]
    public void AFlickShootsABallThroughTheHoopToScoreAndAFallenBallIsReplaced()
    {
        Session.StartNew();
        Enter();
        Assert.Equal(3, Balls.Length);
        Ball held = Balls.OrderBy(b => Mathf.Abs(b.transform.position.x)).First();
        Vector3 screen = Camera.main.WorldToScreenPoint(held.transform.position);
        // A touch that begins and is then canceled must not throw, so the same ball is still
        // chosen by the flick that follows.
        Session.Run("touch began " + (int)screen.x + " " + (int)screen.y, "touch canceled " + (int)screen.x + " " + (int)screen.y);
        Ball ball = Flick();
        Assert.Same(held, ball);
        Assert.True(ball.IsThrown);
        Assert.True(ball.GetComponent<Rigidbody>().velocity.y > 0);

        Score(ball);
        // A basket scores 2.
        Assert.Contains(Hoop + "UI/Score: 2", Session.Run("show"));
        Fall(ball);
        Session.Run("wait 0.1");
        // After the thrown ball hits the floor, the rack is back to three balls and none is
        // thrown.
        Assert.Equal(3, Balls.Length);
        Assert.DoesNotContain(Balls, b => b.IsThrown);
    }

    [Fact]
    public void TwoScoresInARowMakeTheNextBallACombo()
    {
        Session.StartNew();
        Enter();
        for (int i = 0; i < 2; i++)
        {
            Ball ball = Flick();
            Score(ball);
            Fall(ball);
        Session.Run("wait 0.1");
        }
        Ball combo = Flick();
        // After two baskets in a row the next ball is worth 3, so the score is 2 + 2 + 3 = 7.
        Assert.Equal(3, combo.Score);
        Score(combo);
        Assert.Contains(Hoop + "UI/Score: 7", Session.Run("show"));
    }

    [Fact]
    public void APassedRoundRunsABonusRoundWhosePrizeBallsPayEachPrizeAndTheNextRoundHasAFullRack()
    {
        Session.StartNew();
        Enter();
        for (int i = 0; i < 3; i++)
        {
            Ball ball = Flick();
            Score(ball);
            Fall(ball);
        }
        // Three baskets pass round 1; once the 30 s timer runs out, the bonus round starts with
        // three prize balls.
        Assert.Contains(Hoop + "UI/Level: BONUS TIME", Session.Run("wait 31", "show"));
        Assert.Equal(3, Balls.Count(b => b.type == BallType.Prize));
        // Forcing every level's chances to single coins makes each prize ball pay exactly 1, so
        // clearing all three gives coins + 3.
        foreach (LevelData level in Manager.levels) (level.singleCoinChance, level.coinBundleChance, level.prizeChance) = (1, 0, 0);
        int coins = Session.Data.Coins;
        while (Balls.Length > 0)
        {
            Ball ball = Flick();
            Score(ball);
            Fall(ball);
        }
        Session.Run("wait 7");
        Assert.Equal(coins + 3, Session.Data.Coins);
        // After the bonus the game is on round 2, with a full rack of three regular balls.
        Assert.Equal(2, Manager.level);
        Assert.Contains(Hoop + "UI/Level: Round 2", Session.Run("show"));
        Assert.Equal(3, Balls.Count(b => b.type == BallType.Regular));
    }

    [Fact]
    public void WhenTheTimeRunsOutTheContinuePanelOffersCoinsOrAnAdAndDecliningEnds()
    {
        Session.StartNew();
        Enter();
        Manager.AddScore(4);
        string shown = Session.Run("wait 31", "show");
        Assert.Contains(Hoop + "UI/ContinuePanel/HighScore: 4", shown);
        Assert.Contains(Hoop + "UI/ContinuePanel/Round: Round 1", shown);

        Session.Run("click " + Hoop + "UI/ContinuePanel/CoinsButton", "wait 0.1");
        // Continuing with coins costs 25 (150 to 125), closes the panel and resets the timer to
        // 30.
        Assert.Equal(125, Session.Data.Coins);
        Assert.Null(GameObject.Find(Hoop + "UI/ContinuePanel"));
        Assert.Contains(Hoop + "UI/Timer: 30", Session.Run("show"));

        Session.Run("wait 31", "click " + Hoop + "UI/ContinuePanel/AdButton", "wait 0.2");
        Assert.Null(GameObject.Find(Hoop + "UI/ContinuePanel"));

        Session.Run("wait 31", "click " + Hoop + "UI/ContinuePanel/DeclineButton", "wait 0.5");
        Assert.Contains("scene: _MainMenu", Session.Run("show"));
    }

    [Fact]
    public void BackSavesAndReturnsToTheMenu()
    {
        Session.StartNew();
        Enter();
        Manager.AddScore(2);
        // Deleting the save file first means its reappearance proves that back saved.
        System.IO.File.Delete(Session.SaveFile);
        Assert.Contains("scene: _MainMenu", Session.Run("back", "wait 0.5", "show"));
        Assert.True(System.IO.File.Exists(Session.SaveFile));
        Assert.Equal(2, Session.Data.GetStat(StatConstants.HH_Max_Score));
    }
}
