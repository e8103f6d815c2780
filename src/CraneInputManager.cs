using System;
using UnityEngine;

/// Base class orients each subclass around being a mediator to delegate input
public abstract class CraneInputManager : MonoBehaviour
{
    protected Action<CraneMachinePhase> _onHandleInput;
    /// <summary>
    /// Removing before adding means subscribing the same handler twice still leaves it registered
    /// only once.
    /// </summary>
    public event Action<CraneMachinePhase> OnHandleInput
    {
        add
        {
            _onHandleInput -= value;
            _onHandleInput += value;
        }
        remove
        {
            _onHandleInput -= value;
        }
    }

    void Start()
    {
        Initialize();
    }
    // Setup connections to necessary buttons and UI
    protected abstract void Initialize();
    public abstract CraneButton.CraneButtonState GetCraneButtonState();
    public abstract void DidHoldButton();
    public abstract void DidReleaseButton();
    public abstract void ResetState();
}

/// <summary>
/// Joystick driven crane: the stick steers the claw freely and the button release ends steering and
/// starts the grab.
/// </summary>
public class FoodInputManager : CraneInputManager
{
    public enum InputPhase
    {
        Moving, // Tracking where the claw is
        Grab // Grabbed completed
    }

    public Joystick joystick;
    public Claw claw;
    public CameraLookAt lookAt;
    InputPhase cranePhase;

    protected override void Initialize()
    {
        this.joystick.OnUseJoystick += DidSteerClaw;
        this.joystick.OnReleaseJoystick += DidReleaseClaw;

        ResetState();
    }

    public override void ResetState()
    {
        this.cranePhase = InputPhase.Moving;
        this.lookAt.targetTransform = this.claw.clawCenter;
    }

    public override void DidHoldButton()
    {
        // We don't do anything with buttons held in the FoodCraneManager
    }

    /// <summary>
    /// Only the first release while moving takes effect; after moving to Grab, further releases are
    /// ignored until ResetState.
    /// </summary>
    public override void DidReleaseButton()
    {
        switch (cranePhase)
        {
            case InputPhase.Moving:
                claw.StopMovement();
                cranePhase = InputPhase.Grab;
                if(_onHandleInput != null)
                {
                    _onHandleInput(CraneMachinePhase.Open);
                }
                break;
        }
    }

    public void DidSteerClaw()
    {

        switch (cranePhase)
        {
            case InputPhase.Moving:
                // Claw will begin to animate in a certain direction based on the joystick
                claw.AnimateFreeAxis(joystick.Horizontal, joystick.Vertical, 3f);
                break;
        }
    }

    public void DidReleaseClaw()
    {
        switch (cranePhase)
        {
            case InputPhase.Moving:
                claw.StopMovement();
                break;
        }        
    }

    public override CraneButton.CraneButtonState GetCraneButtonState()
    {
        return CraneButton.CraneButtonState.Grab;
    }
}
