/*
 * Drives a claw whose fingers are hinge motors and whose hold on a prize is a FixedJoint. Each
 * grab collider's CollisionForwarder reports trigger enter and exit into one collider set per
 * index. CloseClaw turns the motors inward, waits closeDuration, then Grab fixes a touched prize
 * to magnetParent; OpenClaw reverses the motors, releases the prize and destroys the joint. Height
 * changes become curve-shaped tweens, and a downward ray sets how far the claw descends. Awake
 * must build colliderSets before Start wires the forwarders.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// Replace all physics with approximation tweening and animation
// Purpose is to find a way to make crane still act like a real crane with this
// Simulation is very stripped down and is hardly representative of anything physical
public class PhysicsClawMotorFaked : MovingClaw, ICollisionForwarder
{
    public HingeJoint[] clawHinges; // Axis about which claw rotates
    public float closeTargetVelocity = 500f;
    public float closeForce = 2000f;
    public float closeDuration = 1f;

    public float openTargetVelocity = 100f;
    public float openForce = 200f;
    public float openDuration = 1f;
    public float fastOpenDuration;
    public bool useLock = true;
    public float grabTriggerDuration = 1f;
    /// <summary>
    /// Unity breaks the joint holding a grabbed prize when this force is exceeded.
    /// </summary>
    public float breakForce = 200f;

    public List<Collider> grabColliders;
    /// <summary>
    /// Entry i holds the colliders currently inside grabColliders[i]; the trigger callbacks fill it
    /// and Grab empties it.
    /// </summary>
    public List<HashSet<Collider>> colliderSets;

    public Transform rayStart;
    public GameObject magnetParent;
    FixedJoint magnetJoint;
    public Transform itemParent;
    public AnimationCurve upCurve, downCurve; // 0 to 1 progress scaling
    public ParticleSystem pickUpParticle;
    public UFO ufo;
    public AudioSource grabAudio, magnetAudio, openAudio, laserAudio;
    public CraneGrabPlayer grabPlayer;

    [SerializeField]
    protected float grabOffset = 0.5f;

    public Coroutine highlightRoutine;
    public MeshRenderer previousObject;

    public override void ActivateMagnet(bool enabled)
    {
        if (enabled)
        {
            if (ufo != null)
            { 
                // The UFO tint is optional, while the sound and the base magnet toggle run
                // regardless.
                ufo.AnimateColor(Color.red, .1f);
            }
            Grid.soundManager.PlaySingle(magnetAudio, "uc_magnet", 0.5f, true);
        }
        else
        {
            if (ufo != null)
            { 
                ufo.AnimateColor(Color.green, .2f);
            }
            magnetAudio.Stop();
        }
        base.ActivateMagnet(enabled);
    }

    public override void ActivateRays(bool isEnabled)
    {        
        if(!pickUpParticle)
        {
            return;
        }
        if (isEnabled)
        {
            pickUpParticle.Play();
            Grid.soundManager.PlaySingle(laserAudio, "uc_laser", 0.5f, true);
        }
        else
        {
            pickUpParticle.Stop();
            laserAudio.Stop();
        }
    }

    void Awake()
    {
        colliderSets = new List<HashSet<Collider>>();
        // Builds one set per grab collider in Awake, so the sets exist before Start hands out
        // indexes.
        for (int i = 0; i < grabColliders.Count; i++)
        {
            colliderSets.Add(new HashSet<Collider>());
        }
    }

    void Start()
    {
        foreach (Collider c in grabColliders)
        {
            CollisionForwarder forwarder = c.GetComponent<CollisionForwarder>();
            // The index is the collider's position in the list and matches its colliderSets entry.
            // A collider listed twice would get the first position for both entries.
            forwarder.index = grabColliders.IndexOf(c);
            forwarder.collisionDelegate = this;
        }
        Initialize();
    }

    public void ReleaseGrab()
    {
        if (magnetJoint != null)
        {
            magnetJoint.connectedBody.useGravity = true;
            magnetJoint.connectedBody.transform.SetParent(itemParent);
        }
    }

    public override void CloseClaw(Action onComplete = null)
    {
        // isOpen starts false, so closing does nothing until OpenClaw has run at least once.
        if (isOpen)
        {
            isOpen = false;
            StartCoroutine(CloseClawCoroutine(onComplete));
        }
    }

    protected IEnumerator CloseClawCoroutine(Action onComplete = null)
    {
        Grid.soundManager.PlaySingle(openAudio, "uc_claw_open", 1f, false);
        foreach (HingeJoint hinge in clawHinges)
        {
            // JointMotor is a struct, so the copy is edited and then assigned back to the hinge
            // for the new velocity and force to take effect.
            JointMotor motor = hinge.motor;
            motor.targetVelocity = closeTargetVelocity;
            motor.force = closeForce;
            hinge.motor = motor;
            hinge.useLimits = true;
        }

        yield return new WaitForSeconds(closeDuration);
        // Grab runs only after closeDuration and reads whatever touches have gathered in the
        // meantime.
        Grab();
        if(onComplete != null)
        {
            onComplete();
        }
    }

    /// <summary>
    /// Fixes to the claw, once, the first item its grab colliders touched while it closed: with
    /// useLock, one touched by all of them, otherwise by any. The touches are used up.
    /// </summary>
    void Grab()
    {
        bool attached = false;
        foreach (HashSet<Collider> set in colliderSets)
        {
            foreach (Collider held in set)
            {
                // With useLock, a prize counts only if every grab collider is touching it; one
                // touched by fingers 0 and 1 but not 2 is skipped. Only the first match is
                // attached: break leaves this set, and attached skips the rest.
                if (!attached && held != null && held.attachedRigidbody != null && (!useLock || colliderSets.TrueForAll(other => other.Contains(held))))
                {
                    attached = true;
                    magnetJoint = magnetParent.AddComponent<FixedJoint>();
                    magnetJoint.connectedBody = held.attachedRigidbody;
                    magnetJoint.breakForce = breakForce;
                    held.attachedRigidbody.useGravity = false;
                    // Removing gravity and parenting the prize to magnetParent make it travel with
                    // the claw while the joint holds it.
                    held.attachedRigidbody.transform.SetParent(magnetParent.transform);
                    break;
                }
            }
        }
        colliderSets.ForEach(set => set.Clear());
    }

    public override void OpenClaw(Action onComplete = null, bool useFast = false)
    {
        if (!isOpen)
        {
            isOpen = true;
            if (useFast)
            {
                StartCoroutine(OpenClawCoroutine(onComplete, fastOpenDuration));
            }
            else
            {
                StartCoroutine(OpenClawCoroutine(onComplete, openDuration));
            }
        }
    }

    protected IEnumerator OpenClawCoroutine(Action onComplete, float openDuration)
    {
        // This half-second pause comes before the sound and motors, so it adds to the total
        // opening time.
        yield return new WaitForSeconds(.5f);
        Grid.soundManager.PlaySingle(openAudio, "uc_claw_open", 1f, false);
        foreach (HingeJoint hinge in clawHinges)
        {
            JointMotor motor = hinge.motor;
            motor.targetVelocity = openTargetVelocity;
            motor.force = openForce;
            hinge.motor = motor;
            hinge.useLimits = true;
        }

        // The prize is reparented and given gravity back before the joint is destroyed, so it
        // falls from where the claw let go.
        this.ReleaseGrab();

        if (magnetJoint != null)
        {
            Destroy(magnetJoint);
        }

        yield return new WaitForSeconds(openDuration);
        if (onComplete != null)
        {
            onComplete();
        }
    }

    /// <summary>
    /// Tweens by duration instead of constant rate. progress runs from 0 to 1 at 1/duration per
    /// second, and upCurve or downCurve reshapes it before the arm is lerped between the two
    /// heights. With duration 3 and a 0.02 s step this takes about 150 steps. While rising,
    /// grabPlayer.DidBeginRoute fires once, after grabTriggerDuration seconds.
    /// </summary>
    protected override IEnumerator GrabRoutine(float startValue, float targetValue, float duration, Action callback)
    {
        Grid.soundManager.PlaySingle(grabAudio, "uc_claw_grab", 1f, true);
        bool hasTriggered = false;
        bool isGoingUp = startValue < targetValue;
        float waitTime = grabTriggerDuration;

        float currentValue = startValue;
        Vector3 startVector = armObj.transform.position;
        startVector.y = startValue;
        Vector3 endVector = armObj.transform.position;
        endVector.y = targetValue;
        Vector3 currentPosition;
        float speedMult = 1f / duration;

        for (float progress = 0; progress <= 1; progress += speedMult * Time.fixedDeltaTime)
        {
			float smoothedProgress;
            if (isGoingUp)
            {
                smoothedProgress = upCurve.Evaluate(progress);
            }
            else
            {
                smoothedProgress = downCurve.Evaluate(progress);
            }
            armObj.transform.position = Vector3.Lerp(startVector, endVector, smoothedProgress);
            waitTime -= Time.fixedDeltaTime;
            if (isGoingUp && waitTime < 0 && !hasTriggered)
            {
                hasTriggered = true;
                this.grabPlayer.DidBeginRoute();
            }
            yield return new WaitForFixedUpdate();
        }

        // The last lerp may stop short of targetValue, so y is snapped to it here; x and z keep
        // their current values.
        currentPosition = armObj.transform.position;
        currentPosition.y = targetValue;
        armObj.transform.position = currentPosition;
        grabAudio.Stop();
        grabRoutine = null;

        if (callback != null)
        {
            callback();
        }
    }

    /// <summary>
    /// Picks the lowering height from a 100-unit downward ray on the Prize layer. A hit tagged
    /// CraneFloor, or no hit at all, gives the minHeight floor. A prize hit gives the hit point
    /// plus grabOffset but never less than the floor: floor 1.0, hit at 0.8 and offset 0.5 give
    /// 1.3.
    /// </summary>
    protected override float DetermineHeight()
    {
        RaycastHit hit;
        Ray ray = new Ray(rayStart.transform.position, Vector3.down);
        float concreteHeight = base.DetermineHeight();
        if (Physics.Raycast(ray, out hit, 100f, LayerMask.GetMask("Prize")))
        {
            if (hit.collider.tag == "CraneFloor")
            {
                Debug.DrawRay(ray.origin, ray.direction * 1000f, Color.red, 5f, true);
                return concreteHeight;
            }
            else
            {
                Debug.DrawRay(ray.origin, ray.direction * hit.distance, Color.blue, 10f, true);
                return Mathf.Max(concreteHeight, hit.point.y + this.grabOffset);
            }
        }
        else
        {
            return base.DetermineHeight();
        }
    }

    public void OnColliderTriggerEnter(CollisionPair pair)
    {
        // The index comes from the forwarder, so each finger fills its own set, and HashSet
        // ignores a repeated enter.
        colliderSets[pair.index].Add(pair.target);
    }

    public void OnColliderTriggerExit(CollisionPair pair)
    {
        colliderSets[pair.index].Remove(pair.target);
    }

    public void OnColliderTriggerStay(CollisionPair pair)
    {

    }

    /// <summary>
    /// Reading renderer.materials gives this renderer its own material instances, so other objects
    /// that share the material keep their look.
    /// </summary>
    public void Highlight(MeshRenderer renderer)
    {
        if (renderer != null)
        {
            foreach (var mat in renderer.materials)
            {
                mat.EnableKeyword("_EMISSION");
                mat.SetColor("_EmissionColor", Color.blue);
            }
        }
    }

    public void RemoveHighlight(MeshRenderer renderer)
    {
        if (renderer != null)
        {
            foreach (var mat in renderer.materials)
            {
                mat.DisableKeyword("_EMISSION");
                mat.SetColor("_EmissionColor", Color.black);
            }
        }
    }

    /// <summary>
    /// Each frame, sweeps a sphere of radius 0.5 down from rayStart over the Prize and Coin layers
    /// and keeps one object lit: a new hit is highlighted and the previous one is cleared. A hit
    /// without a MeshRenderer clears the highlight and lights nothing. The loop runs until
    /// EnableHighlight(false) stops it.
    /// </summary>
    public IEnumerator Highlight()
    {
        while (true)
        {
            Ray ray = new Ray(rayStart.transform.position, Vector3.down);
            RaycastHit rayhit;

            if (Physics.SphereCast(ray, .5f, out rayhit, 100f, LayerMask.GetMask("Prize", "Coin")))
            {
                var renderer = rayhit.collider.gameObject.GetComponent<MeshRenderer>();
                if (previousObject != renderer)
                {
                    RemoveHighlight(previousObject);
                    previousObject = null;
                    previousObject = renderer;
                    Highlight(previousObject);
                }
            }
            else
            {
                // previousObject is cleared, so a later hit on the same object highlights it again.
                RemoveHighlight(previousObject);
                previousObject = null;
            }
            yield return null;
        }
    }

    public virtual void EnableHighlight(bool enabled)
    {
        if (enabled)
        {
            // A second enable while the loop runs is ignored, so only one highlight loop exists.
            if (highlightRoutine == null)
            {
                highlightRoutine = StartCoroutine(Highlight());
            }
        }
        else
        {
            StopCoroutine(highlightRoutine);
            highlightRoutine = null;
            // Stopping the loop also clears the lit object, so nothing stays highlighted.
            RemoveHighlight(previousObject);
            previousObject = null;
        }
    }
}
