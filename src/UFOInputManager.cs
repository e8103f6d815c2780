/*
 * Turns one button into a three-step crane sequence. Each hold moves the phase from Idle to MoveZ
 * to MoveX to Grab: it starts a z sweep, then an x sweep, then reports CraneMachinePhase.Open to
 * subscribers. Releasing during either sweep stops the claw where it is, and holds in Grab do
 * nothing until ResetState returns the phase to Idle.
 */
using UnityEngine;

public class UFOInputManager : CraneInputManager
{
    public enum InputPhase
    {
        Idle,
        MoveX,
        MoveZ,
        Grab
    }

    InputPhase cranePhase;
    public Claw claw;

    protected override void Initialize()
    {
        ResetState();
    }

    public override void ResetState()
    { 
        cranePhase = InputPhase.Idle;
    }

    public override void DidHoldButton()
    {
        if (cranePhase == InputPhase.Idle)
        {
            cranePhase = InputPhase.MoveZ;
            claw.AnimateZAxis();
        }
        else if (cranePhase == InputPhase.MoveZ)
        {
            cranePhase = InputPhase.MoveX;
            claw.AnimateXAxis();
        }
        else if (cranePhase == InputPhase.MoveX)
        {
            cranePhase = InputPhase.Grab;
            if(_onHandleInput != null)
            {
                _onHandleInput(CraneMachinePhase.Open);
            }
        }
    }

    public override void DidReleaseButton()
    {
        if (cranePhase == InputPhase.MoveZ || cranePhase == InputPhase.MoveX)
        {
            claw.StopMovement();
        }
    }

    /// <summary>
    /// The label shows what the next hold will do. Grab has no case here, so it falls through to
    /// Forward.
    /// </summary>
    public override CraneButton.CraneButtonState GetCraneButtonState()
    {
        switch (cranePhase)
        {
            case InputPhase.Idle:
                return CraneButton.CraneButtonState.Forward;
            case InputPhase.MoveZ:
                return CraneButton.CraneButtonState.Right;
            case InputPhase.MoveX:
                return CraneButton.CraneButtonState.Grab;
        }
        return CraneButton.CraneButtonState.Forward;
    }
}
