/*
 * Runs a timed, round-based score game on the hoop machine. Start counts a play and opens the
 * first round. Update drains the timer only while the machine is started. EndRound either hands
 * control to the continue panel or raises the level and starts a bonus round, and Update then
 * waits for the bonus manager before calling StartRound again. The public AddScore, AddTime,
 * CollectPrize and EarnCoin feed the running totals, which the base scene reads through the three
 * overrides.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// The hoop machine's scene. Each round gives its time to reach the round's target score; passing
/// it leads to the next round through a bonus round of prize balls. When the time runs out short of
/// the target the life is spent: the continue panel offers to go on, and declining ends the game.
/// </summary>
public class HoopGameManager : PAGameScene, IContinue, ILife, IHoopPowerupHandler
{
	public HoopMachine machine;
	public BallManager ballManager;
	public BonusManager bonusManager;
	public Transform bonusSpawnPoint;
	public GameObject continuePanel;
	public List<LevelData> levels;
	public Text scoreText;
	public Text timerText;
	public Text levelText;
	public Text targetNextText;
	public Text roundScoreText;

	public int level = 1;

	int score;
	int roundScore;
	float timeLeft;
	bool isInBonusRound;
	int coinsEarned;
	int coinsSpent;
	int prizesCollected;

	public LevelData GetCurrentLevelData
	{
		// Levels past the end of the list reuse its last entry: with three entries, level 5 reads
		// index 2. The list must hold at least one entry.
		get { return levels[Mathf.Min(level, levels.Count) - 1]; }
	}

	void Start()
	{
		AccountManager.Instance.SaveData.IncrementStat(StatConstants.HH_Play, 1);
		Grid.achievementReporter.CheckStat(StatConstants.HH_Play);
		StartRound();
	}

	void StartRound()
	{
		isInBonusRound = false;
		roundScore = 0;
		timeLeft = GetCurrentLevelData.time;
		ballManager.FillRack();
		machine.StartGame();
		UpdateTexts();
	}

	void Update()
	{
		if (isInBonusRound)
		{
			if (bonusManager.HasFinished)
			{
				StartRound();
			}
			return;
		}
		if (!machine.IsStarted)
		{
			return;
		}
		// EndRound runs once when the timer crosses zero. On a failed round it pauses the machine,
		// so the IsStarted check stops further ticks. On a passed round isInBonusRound takes over
		// Update.
		timeLeft -= Time.deltaTime;
		if (timeLeft <= 0)
		{
			EndRound();
		}
		UpdateTexts();
	}

	void EndRound()
	{
		timeLeft = 0;
		// Only roundScore decides the round, not the total score, and a continue resets it to
		// zero.
		if (roundScore < GetCurrentLevelData.targetScore)
		{
			OnLifeEmpty();
			return;
		}
		level++;
		// Keeps the larger of the new level and the stored best: passing round 2 stores 3 if the
		// stored value was lower.
		AccountManager.Instance.SaveData.SetStat(StatConstants.HH_Max_Level, Mathf.Max(level, AccountManager.Instance.SaveData.GetStat(StatConstants.HH_Max_Level)));
		Grid.achievementReporter.CheckStat(StatConstants.HH_Max_Level);
		isInBonusRound = true;
		bonusManager.ActivateBonusRound();
		for (int i = 0; i < ballManager.CountBeforeDestroyed; i++)
		{
			ballManager.SpawnBall(bonusSpawnPoint, ballManager.TypeToSpawn);
		}
	}

	void UpdateTexts()
	{
		if (isInBonusRound)
		{
			return;
		}
		scoreText.text = score.ToString();
		// Rounds up, so 0.2 seconds left shows 1. EndRound sets timeLeft to 0, so a failed round
		// shows 0 rather than a negative value.
		timerText.text = Mathf.CeilToInt(timeLeft).ToString();
		levelText.text = Grid.languageController.GetText("round") + " " + level;
		targetNextText.text = GetCurrentLevelData.targetScore.ToString();
		roundScoreText.text = roundScore.ToString();
	}

	public void AddScore(int points)
	{
		score += points;
		roundScore += points;
		AccountManager.Instance.SaveData.IncrementStat(StatConstants.HH_Balls_Shot, 1);
		if (score > AccountManager.Instance.SaveData.GetStat(StatConstants.HH_Max_Score))
		{
			AccountManager.Instance.SaveData.SetStat(StatConstants.HH_Max_Score, score);
			Grid.achievementReporter.CheckStat(StatConstants.HH_Max_Score);
		}
		UpdateTexts();
	}

	public void AddTime(float seconds)
	{
		timeLeft += seconds;
	}

	public void CollectPrize()
	{
		prizesCollected++;
	}

	public void EarnCoin(int coins)
	{
		coinsEarned += coins;
	}

	public void OnLifeEmpty()
	{
		machine.PauseGame();
		continuePanel.SetActive(true);
	}

	public void OnContinueSuccess(int continueCost)
	{
		coinsSpent += continueCost;
		continuePanel.SetActive(false);
		// A continue replays the current level with a full timer and a zero round score, and the
		// total score is kept.
		roundScore = 0;
		timeLeft = GetCurrentLevelData.time;
		machine.StartGame();
	}

	public void OnContinueFailed()
	{
		continuePanel.SetActive(false);
		BackToMenu();
	}

	public void OnContinueFailedNoCoins()
	{
		Grid.modalManager.ShowModal(ModalGroupType.NoCoinsWarning);
	}

	public bool CanUsePowerup(HoopPowerUp hoopPowerUp)
	{
		// The result depends only on the machine state, so power-ups are refused while paused,
		// stopped or in a bonus round.
		return machine.IsStarted && !isInBonusRound;
	}

	protected override int GetCoinsEarned()
	{
		return coinsEarned;
	}

	protected override int GetCoinsSpent()
	{
		return coinsSpent;
	}

	protected override int GetPrizesCollected()
	{
		return prizesCollected;
	}
}
