/*
 * Turns touches into ball throws. A touch start picks the nearest ball that is neither held nor
 * thrown and opens a FlickData slot indexed by finger id. While the finger stays down, the ball is
 * dragged toward it within the screen limits and the flick's start point keeps being reset. On
 * release, a long, fast, upward flick is aimed at the target and shot; any other flick just lets
 * the ball go. Input is ignored until the machine has started and while no balls exist.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FlickDetector : MonoBehaviour {
    public BallManager ballManager;
    public HoopMachine machine;
    public BallDetector detector;

    public Canvas hud;
    public Transform topLimit, bottomLimit;
    public Transform leftLimit, rightLimit; // clamp when moving flick around target ball
    public Transform leftXLimit, rightXLimit; // clamp for x-axis when calculating normal velocity
    public Transform target;

    public float maxTime;
    public float minDistance;
    public float holdDelay;
    public float moveSpeed;

    /// <summary>
    /// One slot per finger id, sized from touchCount in Start; a finger id at or past that size is
    /// not tracked.
    /// </summary>
    private FlickData[] _flickData;
    public int touchCount = 5;

    void OnInputClick(FlickData data)
    {
        if (data.targetBall == null)
            return;

        data.targetBall.IsHeld = true;

        // During a combo streak a grabbed ball is worth 3 points and shows its effect; an invalid
        // release turns the effect off again.
        if (detector.IsComboStreak)
        {
            data.targetBall.Score = 3;
            data.targetBall.ActivateEffect();
        }
    }

    void OnInputHold(FlickData data, Vector3 updatePosition)
    {
        if (data == null || !data.HasTargetBall())
            return;

        MoveBallTowardsTouchPosition(data);

        // A coroutine starts on every hold frame, so the flick's start point keeps moving to where
        // the finger was holdDelay seconds earlier, and only the last part of the drag counts
        // toward the flick's time and distance.
        StartCoroutine(GetDelayPosition(data, updatePosition));
    }

    bool IsInvalidFlick(FlickData flickData)
    {
        // flickDistance is squared, so minDistance is compared in squared units.
        bool tooShort = flickData.flickDistance < minDistance;
        bool tooSlow = flickData.flickTime > maxTime;

        // A flick is valid only if it is long enough, finishes within maxTime and ends higher than
        // it began.
        return tooShort || tooSlow || !flickData.IsUpwardFlick;
    }

    void OnInputRelease(FlickData flickData, Vector3 inputPosition)
    {
        if (flickData == null || !flickData.HasTargetBall())
            return;

        flickData.SetEndData(inputPosition, Time.time);

        flickData.targetBall.IsHeld = false;

        if (IsInvalidFlick(flickData))
        {
            flickData.targetBall.DeactivateEffect();
        }
        else
        {
            flickData.SetTargetPosition(target.position, leftXLimit.position, rightXLimit.position);

            var velY = flickData.AdjustHeightTrajectory(target);

            flickData.targetBall.IsThrown = true;
            flickData.targetBall.ShootBall(flickData.targetYZ, velY);
        }
    }

    Ball FindNearestBall(Vector3 touchPosition)
    {
        Ball nearestBall = null;
        float nearestDistance = float.MaxValue;

        foreach (var ball in ballManager.balls)
        {
            // Held and thrown balls are skipped, so two fingers never grab the same ball; if no
            // ball is free, the slot gets a null ball and later input for that finger does
            // nothing.
            if (ball.IsHeld)
                continue;

            if (ball.IsThrown)
                continue;

            Vector3 difference = ball.transform.position - touchPosition;

            float distance = difference.sqrMagnitude;

            if (distance < nearestDistance)
            {
                nearestDistance = distance;
                nearestBall = ball;
            }
        }

        return nearestBall;
    }

    void MoveBallTowardsTouchPosition(FlickData data)
    {
        Vector3 adjustedInput = data.ApplyLimits(topLimit, bottomLimit, leftLimit, rightLimit, hud);
        data.BallPosition = Vector3.MoveTowards(data.BallPosition, adjustedInput, moveSpeed * Time.deltaTime);
    }

    IEnumerator GetDelayPosition(FlickData data, Vector3 inputPosition)
    {
        yield return new WaitForSeconds(holdDelay);

        // Skipped if the ball has been released or lost in the meantime, so the start data of a
        // finished flick is not overwritten.
        if (data.HasTargetBall() && data.targetBall.IsHeld)
        {
            data.SetStartData(inputPosition, Time.time);
        }
    }

	void Start () {
        _flickData = new FlickData[touchCount];
    }

    Vector3 GetInputToWorldPos(Vector3 inputPosition)
    {
        var newPos = new Vector3(inputPosition.x, inputPosition.y, hud.planeDistance + 1);
        return Camera.main.ScreenToWorldPoint(newPos);
    }

    void Update ()
    {
        if (!machine.IsStarted || ballManager.IsEmpty)
            return;

        if (Input.touchCount > 0)
        {
            foreach (Touch touch in Input.touches)
            {
                Vector3 inputPos = GetInputToWorldPos(touch.position);
                switch (touch.phase)
                {                    
                    case TouchPhase.Began:
                        Ball nearestBall = FindNearestBall(inputPos);
                        _flickData[touch.fingerId] = new FlickData(nearestBall, inputPos, Time.time);
                        OnInputClick(_flickData[touch.fingerId]);
                        break;
                    case TouchPhase.Stationary:
                    case TouchPhase.Moved:                       
                        // A finger id beyond the array returns from Update, which also skips any
                        // remaining touches this frame.
                        if (_flickData.Length <= touch.fingerId) return;
                        // Exceptions from hold and release handling are caught and discarded, and
                        // the loop moves on to the next touch.
                        try
                        {
                            OnInputHold(_flickData[touch.fingerId], inputPos);
                        }
                        catch(System.Exception)
                        {
                        }                        
                        break;
                    case TouchPhase.Ended:
                    case TouchPhase.Canceled:
                        if (_flickData.Length <= touch.fingerId) return;
                        try
                        {
                            OnInputRelease(_flickData[touch.fingerId], inputPos);
                        }
                        catch(System.Exception)
                        {
                        }
                        break;
                }               
            }
        }
	}
}
