using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// The balls in play: each round starts with the rack filled to ballCount; a ball leaving play is
/// destroyed and, while respawning is on, replaced at the rack.
/// </summary>
public class BallManager : MonoBehaviour
{
	public Ball regularBallPrefab;
	public Ball timeBallPrefab;
	public Ball prizeBallPrefab;
	public Transform[] spawnPoints;
	public int ballCount = 3;

	public List<Ball> balls = new List<Ball>();
	public bool CanSpawnOnDestroy = true;
	public int remainToSpawn;
	public int CountBeforeDestroyed { get; set; }
	public BallType TypeToSpawn { get; set; }

	public event Action OnDestroyBall;

	public bool IsEmpty
	{
		get { return balls.Count == 0; }
	}

	public void FillRack()
	{
		for (int i = balls.Count; i < ballCount; i++)
		{
			SpawnBall(spawnPoints[i % spawnPoints.Length], BallType.Regular);
		}
	}

	public bool IsBall(Collision collision)
	{
		Ball ball = collision.gameObject.GetComponent<Ball>();
		return ball != null && balls.Contains(ball);
	}

	public void DestroyBall(Ball ball)
	{
		balls.Remove(ball);
		Destroy(ball.gameObject);
		if (OnDestroyBall != null)
		{
			OnDestroyBall();
		}
	}

	public void SpawnBall(Transform point, BallType type)
	{
		Ball prefab = type == BallType.Prize ? prizeBallPrefab : type == BallType.Time ? timeBallPrefab : regularBallPrefab;
		Ball ball = Instantiate(prefab, point.position, Quaternion.identity, transform);
		ball.name = prefab.name;
		ball.type = type;
		balls.Add(ball);
	}
}
