// The hoop machine ("gs_hoop_hero"): the rack of balls, the hoop, the floor that takes balls out
// of play, the bonus round's prizes, the flick input and the continue panel.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Builds a ball template with a sphere collider and a particle effect held by the Ball.
    /// isKinematic is true, so gravity and collisions do not move the body while the flag stays
    /// set. The type argument decides whether it is a regular, time or prize ball.
    /// </summary>
    static Ball BallPrefab(string name, BallType type)
    {
        GameObject prefab = new GameObject(name);
        Engine.MakePrefab(prefab);
        prefab.AddComponent<SphereCollider>();
        prefab.AddComponent<Rigidbody>().isKinematic = true;
        Ball ball = prefab.AddComponent<Ball>();
        ball.type = type;
        ball.effect = prefab.AddComponent<ParticleSystem>();
        return ball;
    }

    static void Hoop()
    {
        GameObject root = Make("gs_hoop_hero");
        HoopGameManager manager = root.AddComponent<HoopGameManager>();
        Camera camera = Make("Camera", root.transform).AddComponent<Camera>();
        camera.tag = "MainCamera";
        manager.machine = Make("Machine", root.transform).AddComponent<HoopMachine>();
        // Range(1, 5) yields i = 1 to 5, so there are five 30-second levels. Their target scores
        // are 6 * i: 6, 12, 18, 24 and 30; level 3, for example, needs 18.
        manager.levels = Enumerable.Range(1, 5).Select(i => new LevelData { time = 30, targetScore = 6 * i }).ToList();

        BallManager balls = Make("Balls", root.transform).AddComponent<BallManager>();
        balls.regularBallPrefab = BallPrefab("Ball", BallType.Regular);
        balls.timeBallPrefab = BallPrefab("TimeBall", BallType.Time);
        balls.prizeBallPrefab = BallPrefab("PrizeBall", BallType.Prize);
        // Three rack points sit at x = -1, 0 and 1, at height -2 and depth 2. The middle one,
        // index 1, is reused below as the bonus spawn point and as the floor's point, so the array
        // needs at least two entries.
        balls.spawnPoints = new[] { Point("Rack0", balls.transform, -1, -2, 2), Point("Rack1", balls.transform, 0, -2, 2), Point("Rack2", balls.transform, 1, -2, 2) };
        manager.ballManager = balls;
        manager.bonusSpawnPoint = balls.spawnPoints[1];

        BonusManager bonus = Make("Bonus", root.transform).AddComponent<BonusManager>();
        bonus.machine = manager.machine;
        bonus.ballManager = balls;
        bonus.gameManager = manager;
        bonus.prizeData = ScriptableObject.CreateInstance<PrizeItemData>();
        // The two coin entries come first, worth 1 and 5, followed by the prize entries.
        bonus.prizeData.itemList = new List<PrizeItem>
        {
            new PrizeItem { key = "Coin", value = 1, itemObject = DozerPrefab("BonusCoin", "Default") },
            new PrizeItem { key = "CoinStack", value = 5, itemObject = DozerPrefab("CoinStack", "Default") }
        };
        // Adds one prize entry per hoop_hero key, with isPrize set and value left at its default.
        // The indexer throws KeyNotFoundException if PrizeKeys has no hoop_hero entry.
        bonus.prizeData.itemList.AddRange(PrizeKeys["hoop_hero"].Select(key => new PrizeItem { key = key, isPrize = true, itemObject = DozerPrefab(key, "Prize") }));
        bonus.prizeContainer = Point("PrizeContainer", root.transform, 0, 1, 6);
        // Prizes spawn at the prize container itself, at (0, 1, 6).
        bonus.spawnPoint = bonus.prizeContainer;
        bonus.prizePrefab = EffectPrefab("PrizeEffect");
        bonus.prizeDuration = 2f;
        manager.bonusManager = bonus;

        // The hoop is created with a SphereCollider type and placed at (0, 2, 10), eight units
        // beyond the rack's depth of 2.
        BallDetector hoop = Make("Hoop", root.transform, typeof(SphereCollider)).AddComponent<BallDetector>();
        hoop.transform.localPosition = new Vector3(0, 2, 10);
        hoop.gameManager = manager;
        hoop.bonusManager = bonus;
        // The floor shares the ball manager with the rack, knows the hoop detector, and points at
        // the middle rack slot.
        Despawner floor = Make("Floor", root.transform, typeof(BoxCollider)).AddComponent<Despawner>();
        floor.ballManager = balls;
        floor.detector = hoop;
        floor.point = balls.spawnPoints[1];

        RectTransform ui = UI("UI", root.transform, 1080, 1920);
        Canvas hud = ui.gameObject.AddComponent<Canvas>();
        // When the canvas renders in camera space, a plane distance of 1 puts it one unit in front
        // of the camera.
        hud.planeDistance = 1;
        // The chained assignments hand the game manager and the bonus manager the same Text
        // objects, so both write into one HUD.
        manager.scoreText = bonus.scoreText = Label("Score", ui);
        manager.timerText = bonus.timerText = Label("Timer", ui);
        manager.levelText = bonus.levelText = Label("Level", ui);
        manager.targetNextText = bonus.targetNextText = Label("Target", ui);
        manager.roundScoreText = bonus.roundScoreText = Label("RoundScore", ui);
        // It gets the same CoinPanel tag as the menu's coin panel.
        BuildCoinPanel("CoinPanel", ui).tag = "CoinPanel";
        Button("BackButton", ui, manager.BackToMenu);

        FlickDetector flick = Make("FlickDetector", root.transform).AddComponent<FlickDetector>();
        flick.ballManager = balls;
        flick.machine = manager.machine;
        flick.detector = hoop;
        flick.hud = hud;
        flick.target = hoop.transform;
        // The flick area spans y from -3 to 1 and x from -2 to 2, all at the rack's depth of 2.
        // The left and right points also serve as the X limits.
        flick.topLimit = Point("TopLimit", root.transform, 0, 1, 2);
        flick.bottomLimit = Point("BottomLimit", root.transform, 0, -3, 2);
        flick.leftLimit = flick.leftXLimit = Point("LeftLimit", root.transform, -2, 0, 2);
        flick.rightLimit = flick.rightXLimit = Point("RightLimit", root.transform, 2, 0, 2);
        flick.maxTime = 1f;
        flick.minDistance = 0.1f;
        flick.holdDelay = 0.05f;
        flick.moveSpeed = 20f;

        ContinueHandler handler = Make("ContinueHandler", root.transform).AddComponent<ContinueHandler>();
        // The game manager is the handler's continue delegate.
        handler.continueDelegate = manager;
        RectTransform continueUI = UI("ContinuePanel", ui);
        // The panel starts inactive; the last line gives the manager this object as its
        // continuePanel.
        continueUI.gameObject.SetActive(false);
        HoopContinuePanel panel = continueUI.gameObject.AddComponent<HoopContinuePanel>();
        panel.continueHandler = handler;
        panel.gameManager = manager;
        panel.highScoreText = Label("HighScore", continueUI);
        panel.levelText = Label("Round", continueUI);
        Button("CoinsButton", continueUI, handler.ContinueWithCoins);
        Button("AdButton", continueUI, handler.ContinueWithAd);
        Button("DeclineButton", continueUI, handler.Decline);
        manager.continuePanel = continueUI.gameObject;
    }
}
