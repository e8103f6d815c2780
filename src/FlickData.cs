/*
 * Holds the state of one touch gesture on one ball: where and when it started and ended, plus the
 * derived flick vector, duration and squared length. FlickDetector creates it on touch start and
 * moves its start point during a hold. It closes it with SetEndData, then uses SetTargetPosition
 * and AdjustHeightTrajectory to turn the flick into a throw target and a vertical speed.
 */
using System;
using UnityEngine;

[Serializable]
public class FlickData
{
    public Ball targetBall;
    public Vector3 inputPosition, startPosition, endPosition;
    public Vector3 targetYZ;
    public float flickDistance;
    public float startTime, endTime, flickTime;

    public FlickData(Ball targetBall, Vector3 inputPosition, float startTime)
    {
        this.targetBall = targetBall;
        this.inputPosition = inputPosition;
        this.startPosition = inputPosition;
        this.startTime = startTime;
    }

    public Vector3 BallPosition
    {
        get 
        {
            return targetBall.transform.position;
        }
        set 
        {
            targetBall.transform.position = value; 
        }
    }

    public void SetStartData(Vector3 startPosition, float startTime)
    {
        this.inputPosition = startPosition;
        this.startPosition = startPosition;
        this.startTime = startTime;
    }

    public void SetEndData(Vector3 endPosition, float endTime)
    {
        this.endPosition = endPosition;
        this.endTime = endTime;
        this.flickTime = endTime - startTime;
        // Stored as the squared length, so any threshold it is compared with is in squared world
        // units; a flick of 2 units gives 4.
        this.flickDistance = (endPosition - startPosition).sqrMagnitude;
    }

    public Vector3 FlickDistanceVector
    {
        get
        {
            return endPosition - startPosition;
        }
    }

    public bool IsUpwardFlick
    {
        get
        {
            return (endPosition.y > startPosition.y);
        }
    }

    /// <summary>
    /// Each side is compared in screen space after projecting its limit transform. When the input
    /// lies beyond a limit, that axis takes the limit's world coordinate at the HUD depth plus one,
    /// the same depth used to convert touches.
    /// </summary>
    public Vector3 ApplyLimits(Transform top, Transform bottom, Transform left, Transform right, Canvas hud)
    {
        Vector3 limitedPosition = inputPosition;

        Vector3 adjustTopPosition = Camera.main.WorldToScreenPoint(top.position);
        Vector3 adjustBottomPosition = Camera.main.WorldToScreenPoint(bottom.position);
        Vector3 adjustRightPosition = Camera.main.WorldToScreenPoint(right.position);
        Vector3 adjustLeftPosition = Camera.main.WorldToScreenPoint(left.position);

        if (adjustTopPosition.y < Camera.main.WorldToScreenPoint(inputPosition).y)
        {
            Vector3 adjustVector = Camera.main.ScreenToWorldPoint(new Vector3(adjustTopPosition.x, adjustTopPosition.y, hud.planeDistance + 1));
            limitedPosition.y = adjustVector.y;
        }

        if (adjustBottomPosition.y > Camera.main.WorldToScreenPoint(inputPosition).y)
        {
            Vector3 adjustVector = Camera.main.ScreenToWorldPoint(new Vector3(adjustBottomPosition.x, adjustBottomPosition.y, hud.planeDistance + 1));
            limitedPosition.y = adjustVector.y;
        }

        if (adjustLeftPosition.x > Camera.main.WorldToScreenPoint(inputPosition).x)
        {
            Vector3 adjustVector = Camera.main.ScreenToWorldPoint(new Vector3(adjustLeftPosition.x, adjustLeftPosition.y, hud.planeDistance + 1));
            limitedPosition.x = adjustVector.x;
        }

        if (adjustRightPosition.x < Camera.main.WorldToScreenPoint(inputPosition).x)
        {
            Vector3 adjustVector = Camera.main.ScreenToWorldPoint(new Vector3(adjustRightPosition.x, adjustRightPosition.y, hud.planeDistance + 1));
            limitedPosition.x = adjustVector.x;
        }

        return limitedPosition;
    }

    public float AdjustHeightTrajectory(Transform target)
    {
        Vector3 targetPos = target.position;

        if (targetPos.y > BallPosition.y)
        {
            Vector3 targetPosition = target.position;
            // The throw height grows with how far the target sits above the ball: a target at y 10
            // and a ball at y 2 give 12.5, while a target at or below the ball gives 4.5.
            return targetPosition.y - BallPosition.y + 4.5f;
        }

        return 4.5f;

    }

    public bool HasTargetBall()
    {
        return (targetBall != null); 
    }

    public void SetTargetPosition(Vector3 targetPosition, Vector3 leftXLimitPosition, Vector3 rightXLimitPosition)
    {
        float ZDistance = targetPosition.z - BallPosition.z;
        // The flick's slope is carried over the depth gap: a flick vector of (1, 2) and a depth
        // gap of 6 give scale 2, so x moves 3 from the ball's x before clamping.
        float scale = FlickDistanceVector.y / FlickDistanceVector.x;
        float newPosXValue = (ZDistance / scale) + BallPosition.x;

        // Clamped between the two x limit transforms so the aim stays within them.
        if (newPosXValue < leftXLimitPosition.x)
        {
            newPosXValue = leftXLimitPosition.x;
        }
        else if (newPosXValue > rightXLimitPosition.x)
        {
            newPosXValue = rightXLimitPosition.x;
        }

        targetYZ = new Vector3(newPosXValue, targetPosition.y, targetPosition.z);
    }
}
