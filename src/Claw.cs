/*
 * Base claw that the crane input managers drive. Movement, open and close, lowering, raising and
 * drop calls are empty virtual methods here; subclasses such as MovingClaw override them and share
 * state through isOpen, isUp and pickHeight. The only real work in this class is the light and
 * magnet toggles and the default lowering height, which is the y of minHeight.
 */
using System;
using UnityEngine;

public class Claw : MonoBehaviour
{
    protected bool isOpen;
    public GameObject armObj;
    Action lastCallback;
    /// <summary>
    /// MovingClaw.Lower sets this from DetermineHeight just before the arm descends.
    /// </summary>
    protected float pickHeight;
    public Transform clawCenter;
    public Transform maxHeight;
    public Transform minHeight;

    // Movement -- Physics Oriented
    [SerializeField]
    protected float raiseDuration = 3f;
    /// <summary>
    /// MovingClaw's GrabRoutine adds this value to the height every second, so the negative sign
    /// drives the arm downward; raiseDuration is the matching positive rate.
    /// </summary>
    [SerializeField]
    protected float lowerDuration = -3f;
    [SerializeField]
    protected float movingSpeed = 3f;
    [SerializeField]
    protected float fastMovingSpeed = 3f;
    [SerializeField]
    protected Transform minBounds;
    [SerializeField]
    protected Transform maxBounds;
    [SerializeField]
    protected Transform dropMarker;
    [SerializeField]
    protected Transform startMarker;
    protected bool isUp = true;
    public GameObject targetObject;
    public GameObject lightObject;
    public CraneMagnet magnet;


    public virtual void AnimateFreeAxis(float xFactor, float zFactor, float moveSpeed)
    {
    }

    public virtual void AnimateZAxis()
    {
    }
    public virtual void AnimateXAxis()
    {
    }
    public virtual void StopMovement()
    {
    }
    public virtual void CloseClaw(Action onComplete = null)
    {
    }
    public virtual void OpenClaw(Action onComplete = null, bool useFast = false)
    {
    }
    public virtual void GoToDrop(Action onComplete = null)
    {
    }
    public virtual void ReturnToStart(Action onComplete = null, bool useFast = false)
    {
    }

    public virtual void Lower(Action onComplete = null)
    {
    }

    public virtual void Raise(Action onComplete = null)
    {
    }

    /// <summary>
    /// This is the lowest height the arm descends to. PhysicsClawMotorFaked raises it above this
    /// floor when a prize lies below.
    /// </summary>
    protected virtual float DetermineHeight()
    {
        return this.minHeight.transform.position.y;
    }

    public void ActivateLight(bool isOn)
    {
        // The light is optional and is skipped when it is unassigned, but ActivateMagnet has no
        // such check and needs magnet to be set.
        if(lightObject)
        {
            lightObject.SetActive(isOn);
        }
    }

    public virtual void ActivateRays(bool activate)
    {
    }

    public virtual void ActivateMagnet(bool enabled)
    {
        // ClearData runs on both enable and disable, before isOn changes.
        magnet.ClearData();
        magnet.isOn = enabled;
        if (enabled)
        {
            magnet.particles.Play();
        }
        else
        {
            magnet.particles.Stop();
        }
    }

    public virtual void Initialize()
    {
    }
}
