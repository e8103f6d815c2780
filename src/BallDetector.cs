using UnityEngine;

/// <summary>
/// The hoop: a shot ball falling through it scores once. Scoring in a row makes a streak; from the
/// second score on, the next ball held is a combo ball. A prize ball through it wins a bonus prize.
/// </summary>
public class BallDetector : MonoBehaviour
{
	public HoopGameManager gameManager;
	public BonusManager bonusManager;
	public float timeBallSeconds = 5f;

	int streak;

	public bool IsComboStreak
	{
		get { return streak >= 2; }
	}

	public void BreakStreak()
	{
		streak = 0;
	}

	void OnTriggerEnter(Collider collider)
	{
		Ball ball = collider.GetComponent<Ball>();
		if (ball == null || !ball.IsThrown || ball.HasScored)
		{
			return;
		}
		ball.HasScored = true;
		streak++;
		gameManager.AddScore(ball.Score);
		if (ball.type == BallType.Time)
		{
			gameManager.AddTime(timeBallSeconds);
		}
		else if (ball.type == BallType.Prize)
		{
			bonusManager.GivePrize();
		}
	}
}
