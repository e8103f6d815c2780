/*
 * Moves the claw arm without relying on physics contact, in three modes that StopMovement cancels.
 * Tween coroutines carry the arm to the drop or start marker, sweep coroutines push it along one
 * axis, and in the joystick mode FixedUpdate moves clawBody each physics step. Lower and Raise run
 * GrabRoutine to change height, and isUp guards them so a repeated call is ignored. Initialize
 * must run before joystick movement so the x and z limits are set; PhysicsClawMotorFaked calls it
 * from Start.
 */
using System;
using UnityEngine;
using System.Collections;

// Essentially, this an empty GameObject that moves along but it doesn't physically interact with the rest of the world
public class MovingClaw : Claw
{
    Action lastCallback;
    protected bool animateMovement = false;
    protected bool animateHeight = false;

    public AudioSource movingAudio;

    Coroutine movementRoutine; // Reference to the running routine
    Coroutine animationRoutine; // Reference to the running animation routine

    bool isMoving;
    /// <summary>
    /// Initialize caches these limits. Until it runs, all four are zero and FixedUpdate clamps the
    /// body to x = 0 and z = 0.
    /// </summary>
    Vector2 horizontalBounds, verticalBounds;
    float xMin, xMax;
    float zMin, zMax;
    float xFactor, zFactor, moveSpeed;

    // Base movement is based less on physics
    public Rigidbody clawBody;
    public Collider clawBounds;

    /// <summary>
    /// Tweens armObj toward targetVector at movingSpeed units per second, one fixed step per loop.
    /// ClampMagnitude stops the last step from overshooting: with 0.05 units left and a 0.06 step,
    /// it moves exactly 0.05. The loop ends once the squared distance is at most 0.005 (about 0.07
    /// units), then snaps the arm to the target, stops the sound and runs onComplete.
    /// </summary>
    IEnumerator AnimateMovement(Vector3 targetVector, Action onComplete, float movingSpeed)
    {
        Grid.soundManager.PlaySingle(movingAudio, "uc_claw_move", 1.0f, true);
        Vector3 delta = targetVector - armObj.transform.position;
        while (Vector3.SqrMagnitude(delta) > 0.005f)
        {
            Vector3 vectorToTarget = delta.normalized * Time.fixedDeltaTime * movingSpeed;
            armObj.transform.position += Vector3.ClampMagnitude(vectorToTarget, delta.magnitude);
            yield return new WaitForFixedUpdate();
            delta = targetVector - armObj.transform.position;
        }
        armObj.transform.position = targetVector;
        movingAudio.Stop();
        if (onComplete != null)
        {
            onComplete();
        }
        movementRoutine = null;
    }

    public override void GoToDrop(Action onComplete)
    {
        base.GoToDrop(onComplete);
        // Any sweep, tween or joystick movement in progress is cancelled first, so two routines
        // never move the arm at once.
        StopMovement();
        movementRoutine = StartCoroutine(AnimateMovement(dropMarker.position, onComplete, this.movingSpeed));
    }

    public override void ReturnToStart(Action onComplete, bool useFast = false)
    {
        base.GoToDrop(onComplete);
        StopMovement();
        if (useFast)
        {
            movementRoutine = StartCoroutine(AnimateMovement(startMarker.position, onComplete, this.fastMovingSpeed));
        }
        else
        {
            movementRoutine = StartCoroutine(AnimateMovement(startMarker.position, onComplete, this.movingSpeed));
        }
    }

    /// <summary>
    /// Only records the direction and speed. FixedUpdate does the moving while isMoving stays true,
    /// which lasts until StopMovement.
    /// </summary>
    public override void AnimateFreeAxis(float xFactor, float zFactor, float moveSpeed)
    {
        this.xFactor = xFactor;
        this.zFactor = zFactor;
        this.moveSpeed = moveSpeed;
        isMoving = true;
    }

    public override void AnimateZAxis()
    {
        StopMovement();
        // In AnimateAxis, axis 0 selects z. The sweep only moves toward maxBounds and keeps
        // running until StopMovement.
        animationRoutine = StartCoroutine(AnimateAxis(0, movingSpeed, new Vector2(minBounds.position.z, maxBounds.position.z)));
    }

    public override void AnimateXAxis()
    {
        StopMovement();
        animationRoutine = StartCoroutine(AnimateAxis(1, movingSpeed, new Vector2(minBounds.position.x, maxBounds.position.x)));
    }

    /// <summary>
    /// Cancels every movement mode: it clears the joystick flag, silences the moving sound and
    /// stops whichever sweep or tween is running. It does not stop grabRoutine, so a rise or
    /// descent continues.
    /// </summary>
    public override void StopMovement()
    {
        isMoving = false;
        movingAudio.Stop();

        if (animationRoutine != null)
        {
            movingAudio.Stop();
            StopCoroutine(animationRoutine);
            animationRoutine = null;
        }

        if (movementRoutine != null)
        {
            StopCoroutine(movementRoutine);
            movementRoutine = null;
        }
    }

    public override void Initialize()
    {
        horizontalBounds = new Vector2(minBounds.position.x, maxBounds.position.x);
        verticalBounds = new Vector2(minBounds.position.z, maxBounds.position.z);
        xMin = horizontalBounds.x;
        xMax = horizontalBounds.y;
        zMin = verticalBounds.x;
        zMax = verticalBounds.y;
    }

    void Update()
    {
        // Restarts the looping move sound if something stopped it while joystick movement is still
        // on.
        if (isMoving)
        {
            if (!movingAudio.isPlaying)
            {
                Grid.soundManager.PlaySingle(movingAudio, "uc_claw_move", 1.0f, true);
            }
        }
    }

    void FixedUpdate()
    {
        if (isMoving)
        {
            // Normalizing makes speed independent of how far the stick is pushed: (0.3, 0) and (1,
            // 0) both move at moveSpeed. A zero vector stays zero, and the body holds still.
            Vector3 vectorToTarget = new Vector3(xFactor, 0, zFactor);
            // Inside FixedUpdate, Time.deltaTime returns the fixed timestep, so this is one
            // physics step of travel.
            vectorToTarget = vectorToTarget.normalized * moveSpeed * Time.deltaTime;

            if (clawBody != null)
            {
                Vector3 targetPosition = clawBody.transform.position + vectorToTarget;
                targetPosition.x = Mathf.Clamp(targetPosition.x, xMin, xMax);
                targetPosition.z = Mathf.Clamp(targetPosition.z, zMin, zMax);
                clawBody.MovePosition(targetPosition);
            }
        }
    }

    IEnumerator AnimateFreeAxis(float xFactor, float zFactor, float speed, Vector2 horizontalBounds, Vector2 verticalBounds)
    {
        float xMin = horizontalBounds.x;
        float xMax = horizontalBounds.y;

        float zMin = verticalBounds.x;
        float zMax = verticalBounds.y;
        while (true)
        {
            Vector3 currentPosition = armObj.transform.position;
            float currentX = currentPosition.x;
            float currentZ = currentPosition.z;

            currentX = Mathf.Clamp(currentX + Time.fixedDeltaTime * speed * xFactor, xMin, xMax);
            currentZ = Mathf.Clamp(currentZ + Time.fixedDeltaTime * speed * zFactor, zMin, zMax);

            currentPosition.x = currentX;
            currentPosition.z = currentZ;
            armObj.transform.position = currentPosition;

            yield return new WaitForFixedUpdate();
        }
    }

    /// <summary>
    /// Sweeps one axis toward bounds.y at speed units per second and holds at the limit once it
    /// gets there. The sound stops at max, but the loop never exits on its own; StopMovement ends
    /// it.
    /// </summary>
    IEnumerator AnimateAxis(int axis, float speed, Vector2 bounds)
    {
        Grid.soundManager.PlaySingle(movingAudio, "uc_claw_move", 1.0f, true);
        float min = bounds.x;
        float max = bounds.y;
        while (true)
        {
            Vector3 currentPosition = armObj.transform.position;
            float current = axis == 0 ? currentPosition.z : currentPosition.x;
            current = Mathf.Clamp(current + Time.fixedDeltaTime * speed, min, max);
            if (current == max)
            {
                movingAudio.Stop();
            }
            if (axis == 0)
            {
                currentPosition.z = current;
            }
            else
            {
                currentPosition.x = current;
            }
            armObj.transform.position = currentPosition;
            yield return new WaitForFixedUpdate();
        }
    }

    /// <summary>
    /// Acts only when the arm is up. DetermineHeight picks the target at call time, and any rise
    /// still running is stopped first.
    /// </summary>
    public override void Lower(Action onComplete = null)
    {
        if (isUp)
        {
            if (grabRoutine != null)
            {
                StopCoroutine(grabRoutine);
                grabRoutine = null;
            }                
            isUp = false;
            pickHeight = DetermineHeight();
            grabRoutine = StartCoroutine(GrabRoutine(armObj.transform.position.y, pickHeight, lowerDuration, onComplete));
        }
    }

    public override void Raise(Action onComplete = null)
    {
        if (!isUp)
        {
            if (grabRoutine != null)
            {
                StopCoroutine(grabRoutine);
                grabRoutine = null;
            }
            isUp = true;
            grabRoutine = StartCoroutine(GrabRoutine(armObj.transform.position.y, maxHeight.transform.position.y, raiseDuration, onComplete));
        }
    }

    protected Coroutine grabRoutine;
    /// <summary>
    /// Moves the arm's y by speed per second from startValue. Once it is within 0.05 of
    /// targetValue, it snaps to the target and runs callback. The sign of speed must point toward
    /// the target: with start 5, target 2, speed -3 and a 0.02 s step, y falls 0.06 per step and
    /// the move ends after about 50 steps.
    /// </summary>
    protected virtual IEnumerator GrabRoutine(float startValue, float targetValue, float speed, Action callback = null)
    {
        float currentValue = startValue;
        float delta = targetValue - currentValue;

        while (Mathf.Abs(delta) > 0.05f)
        {
            Vector3 currentPosition = armObj.transform.position;
            currentPosition.y = currentValue;
            armObj.transform.position = currentPosition;

            currentValue += speed * Time.fixedDeltaTime;
            delta = targetValue - currentValue;
            yield return new WaitForFixedUpdate();
        }

        {
            Vector3 currentPosition = armObj.transform.position;
            currentPosition.y = targetValue;
            armObj.transform.position = currentPosition;
        }

        // This is cleared before the callback runs, so a Raise or Lower started from the callback
        // keeps its own grabRoutine reference.
        grabRoutine = null;
        if (callback != null)
        {
            callback();
        }
    }
}
