/*
 * Catches balls that hit the despawn collider. A ball that was never thrown breaks the scoring
 * streak, and every ball is destroyed. Unless respawning is turned off, a replacement then appears
 * at point: time balls while remainToSpawn lasts, then regular balls.
 */
using UnityEngine;

public class Despawner : MonoBehaviour
{
    public BallManager ballManager;
    public BallDetector detector;
    public Transform point;

    public void OnCollisionEnter(Collision col)
    {
        if (ballManager.IsBall(col))
        {
            Ball ball = col.gameObject.GetComponent<Ball>();
            if (!ball.IsThrown)
                detector.BreakStreak();

            ballManager.DestroyBall(ball);

            if (!ballManager.CanSpawnOnDestroy)
                return;

            if (ballManager.remainToSpawn > 0)
            {
                ballManager.SpawnBall(point, BallType.Time);
                ballManager.remainToSpawn--;
            }
            else
            {
                ballManager.SpawnBall(point, BallType.Regular);
            }
        }
    }
}
