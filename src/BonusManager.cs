/*
 * Runs the bonus round. Once activated, the ball manager spawns prize balls and stops respawning
 * them, GivePrize rolls a weighted prize type and queues it, and Update shows the head of the
 * queue one at a time. ShowPrize pays out coins and prize collection straight away, then a
 * coroutine displays the prize model for prizeDuration seconds before dequeuing it. CheckBonus
 * runs after each ball is destroyed and after each display, and ends the round only when nothing
 * is showing, the queue is empty and no balls remain. Pausing the machine calls StopPrize, which
 * tears down the current display.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BonusManager : MonoBehaviour
{
    public HoopMachine machine;
    public BallManager ballManager;
    public HoopGameManager gameManager;
    public PrizeItemData prizeData;

    public Text scoreText;
    public Text timerText;
    public Text levelText;
    public Text targetNextText;
    public Text roundScoreText;
    public Transform prizeContainer;
    public GameObject prizePrefab;
    public Transform spawnPoint;

    private bool _isStarted;
    private bool _isActivated;
    /// <summary>
    /// _isShowing stops Update from starting a second display while one is on screen; ShowPrize
    /// sets it, and the coroutine or StopPrize clears it.
    /// </summary>
    private bool _isShowing;
    private bool _hasFinished;
    public float prizeDuration = 5f;

    /// <summary>
    /// Queue of prizes rolled but not yet finished displaying; index 0 is the one shown now or
    /// shown next.
    /// </summary>
    private List<PrizeItem> activePrizes;
    /// <summary>
    /// The numeric order of these values must match the chance order in GivePrize, because the loop
    /// index there is cast straight to this type.
    /// </summary>
    private enum PrizeType { SingleCoin, CoinBundle, PrizeToy }
    private PrizeItem _currentPrizeShown;
    Coroutine prizeRoutine;
    GameObject prizeObject;
    GameObject prizeEffectObject;

    public bool IsActivated
    {
        get
        {
            return _isActivated;
        }
    }

    public bool IsStarted
    {
        set { _isStarted = value; }
        get { return _isStarted; }
    }

    void Start()
    {
        activePrizes = new List<PrizeItem>();
        // Pausing tears down the prize on screen and stops its coroutine from finishing later.
        machine.OnPauseGame += StopPrize;
        // The round can end as soon as the last ball is destroyed, unless a prize is still being
        // shown or queued.
        ballManager.OnDestroyBall += () => CheckBonus();
    }

    void Update()
    {
        if (!machine.IsStarted)
            return;

        if (!IsActivated)
            return;

        // Only one prize is displayed at a time; the next one starts on the first frame after
        // _isShowing is cleared.
        if (!_isShowing && activePrizes.Count > 0)
            ShowPrize(activePrizes[0]);
    }

    public void EndBonusRound()
    {
        // Queued prizes that were never shown are dropped here without being awarded, since coins
        // and collection happen only in ShowPrize.
        activePrizes.Clear();
        DeactivateBonusRound();
    }

    public void SetText()
    {
        timerText.text = "--";
        targetNextText.text = "--";
        roundScoreText.text = "--";
        levelText.text = "BONUS TIME";
    }

    public void GivePrize()
    {
        LevelData data = gameManager.GetCurrentLevelData;

        // The chances are weights, not probabilities: each is divided by their sum, so 1, 2 and 1
        // become 0.25, 0.5 and 0.25.
        float totalChance = data.singleCoinChance + data.coinBundleChance + data.prizeChance;
        float randomValue = Random.value;

        float cumulativeChance = 0f;
        float[] itemChances = new float[] { data.singleCoinChance, data.coinBundleChance, data.prizeChance };

        for (int i = 0; i < itemChances.Length; i++)
        {
            float chance = itemChances[i] / totalChance; 
            float cumulativeProbability = cumulativeChance + chance;

            // Forcing the last bucket's upper edge to 1 stops rounding in the summed fractions
            // from leaving a gap at the top of the range.
            if (i == itemChances.Length - 1)
                cumulativeProbability = 1f;

            // With the weights above, the buckets are [0, 0.25), [0.25, 0.75) and [0.75, 1); a
            // roll of 0.6 falls in the second bucket and queues a coin bundle.
            if (randomValue >= cumulativeChance && randomValue < cumulativeProbability)
            {
                SelectPrize((PrizeType)i);
                break;
            }

            cumulativeChance = cumulativeProbability; 
        }

    }

    private void SelectPrize(PrizeType item)
    {
        PrizeItem prize = new PrizeItem();
        switch (item)
        {
            case PrizeType.SingleCoin:
            case PrizeType.CoinBundle:
                if (item == PrizeType.SingleCoin)
                {
                    prize = prizeData.itemList.Find(x => x.key == "Coin");
                }
                else if (item == PrizeType.CoinBundle)
                {
                    prize = prizeData.itemList.Find(x => x.key == "CoinStack");
                }
                break;

            case PrizeType.PrizeToy:
                // Random.Range with ints excludes the upper bound, so this picks any entry from
                // index 2 to the last and leaves the first two entries to the coin cases.
                prize = prizeData.itemList[Random.Range(2, prizeData.itemList.Count)];
                break;
        }

        activePrizes.Add(prize);
    }

    public void ShowPrize(PrizeItem prize)
    {
        // Set first so that Update does not pick the same queue head again on the next frame.
        _isShowing = true;

        int prizeCoinValue = prize.value;

        if (prize.isPrize)
        {

            // A prize the player already owns pays the duplicate reward in coins instead of its
            // listed value.
            if (AccountManager.Instance.SaveData.HasCollectedPrize(prize.key))
            {
                prizeCoinValue = Grid.rewardsManager.duplicatePrizeReward;
            }

            Grid.prizeManager.CollectPrize(prize.key, "hoop_hero");

            gameManager.CollectPrize();
        }

        // Coins are granted here, before the display starts, so a display cut short by StopPrize
        // has already paid out.
        if (prizeCoinValue > 0)
        {
            PACurrencySpawner.Instance.SpawnDaily(prizeContainer.position,
                  Grid.coinManager.Coins,
                  new CurrencyValueCount(prizeCoinValue, 1),
                  "coins");

            Grid.coinManager.AddCoin(prizeCoinValue, false);

            gameManager.EarnCoin(prizeCoinValue);
        }

        _currentPrizeShown = prize;
        prizeRoutine = StartCoroutine(ShowPrizeRoutine(prize));
    }

    public void StopPrize()
    {
        if (prizeRoutine != null)
        {
            StopCoroutine(prizeRoutine);
        }

        if (prizeObject != null)
        {
            Destroy(prizeObject);
        }

        if (prizeEffectObject != null)
        {
            Destroy(prizeEffectObject);
        }
        
        // This prize was already awarded in ShowPrize, so removing it from the queue keeps Update
        // from showing it and paying it again after the pause.
        if (activePrizes.Contains(_currentPrizeShown))
        {
            activePrizes.Remove(_currentPrizeShown);
        }

        _isShowing = false;
    }

    /// <summary>
    /// Shows a spinning copy of the prize, then removes it; the round goes on while prize balls
    /// remain, and the next queued prize is shown in turn.
    /// </summary>
    IEnumerator ShowPrizeRoutine(PrizeItem prize)
    {
        prizeObject = Instantiate(prize.itemObject.gameObject);
        prizeObject.transform.parent = prizeContainer;
        prizeObject.transform.localPosition = Vector3.zero;
        prizeObject.transform.localRotation = prizeObject.transform.rotation;

        Rigidbody rb = prizeObject.GetComponent<Rigidbody>();
        // Kinematic, so physics does not move the model while it spins in place.
        rb.isKinematic = true;

        RotateBody rotB = prizeObject.AddComponent<RotateBody>();
        rotB.rotationSpeed = 50f;
        rotB.rotationAxis = Vector3.up;

        ShowPrizeEffect();

        yield return new WaitForSeconds(prizeDuration);

        Destroy(prizeObject);
        Destroy(prizeEffectObject);

        // The prize is dequeued only after the full duration, so CheckBonus below cannot end the
        // round while it is on screen.
        activePrizes.Remove(prize);
        _isShowing = false;

        CheckBonus();
    }

    void ShowPrizeEffect()
    {
        prizeEffectObject = Instantiate(prizePrefab);
        prizeEffectObject.transform.position = spawnPoint.position;
        prizeEffectObject.transform.rotation = spawnPoint.rotation;
        prizeEffectObject.transform.SetParent(spawnPoint);
    }

    public void ActivateBonusRound()
    {
        _isActivated = true;
        HasFinished = false;
        SetText();
        ballManager.CountBeforeDestroyed = 3;
        ballManager.TypeToSpawn = BallType.Prize;
        // IsActivated is already true here, so respawning on destroy is turned off and the round
        // runs down as prize balls are destroyed.
        ballManager.CanSpawnOnDestroy = !IsActivated;

        AccountManager.Instance.SaveData.IncrementStat("Bonus_Round_Played", 1);
        Grid.achievementReporter.CheckStat("Bonus_Round_Played");
    }

    void DeactivateBonusRound()
    {
        _isActivated = false;
        IsStarted = false;
        ballManager.TypeToSpawn = BallType.Regular;
        // IsActivated is now false, so respawning on destroy is turned back on for regular play.
        ballManager.CanSpawnOnDestroy = !IsActivated;
        HasFinished = true;
    }

    public void CheckBonus()
    {
        if (!_isActivated)
            return;

        // A prize still showing or queued keeps the round going.
        if (_isShowing || activePrizes.Count > 0)
            return;

        // Balls still in play can earn more prizes, so the round waits until every ball is gone.
        if (ballManager.balls.Count > 0)
            return;

        EndBonusRound();
    }

    public bool HasFinished
    {
        set { _hasFinished = value; }
        get { return _hasFinished; }
    }
}
