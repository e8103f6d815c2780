using UnityEngine;

/// <summary>
/// Runs a crane's rounds. The first press of a round pays for it; the input manager steers the
/// claw and asks for the grab, and the machine then opens the claw, lowers, grabs, raises, carries
/// the grab to the chute, releases it and returns, one phase after another.
/// </summary>
public class CraneMachine : MonoBehaviour
{
	public CraneManager manager;
	public Claw claw;
	public CraneInputManager inputManager;

	bool isMagnetOn;

	public CraneMachinePhase Phase { get; private set; }

	void Start()
	{
		inputManager.OnHandleInput += HandleInput;
		manager.UpdatePhase(inputManager.GetCraneButtonState());
	}

	public void DidHoldButton()
	{
		if (Phase == CraneMachinePhase.Idle)
		{
			if (!manager.CanMove())
			{
				manager.ShowNoCoinsWarning();
				return;
			}
			manager.Move();
			manager.StartGame();
			Phase = CraneMachinePhase.CanMove;
		}
		inputManager.DidHoldButton();
		manager.UpdatePhase(inputManager.GetCraneButtonState());
	}

	public void DidReleaseButton()
	{
		if (Phase == CraneMachinePhase.CanMove)
		{
			inputManager.DidReleaseButton();
		}
	}

	void HandleInput(CraneMachinePhase phase)
	{
		if (phase != CraneMachinePhase.Open)
		{
			return;
		}
		Phase = CraneMachinePhase.Open;
		manager.EnableCraneButton(false);
		manager.ActivatePowerupMenu(false);
		claw.OpenClaw(Lower);
	}

	void Lower()
	{
		Phase = CraneMachinePhase.Down;
		claw.Lower(Grab);
	}

	void Grab()
	{
		Phase = CraneMachinePhase.Grab;
		claw.CloseClaw(Raise);
	}

	void Raise()
	{
		Phase = CraneMachinePhase.Up;
		claw.Raise(GoToDrop);
	}

	void GoToDrop()
	{
		Phase = CraneMachinePhase.ToDrop;
		claw.GoToDrop(Release);
	}

	void Release()
	{
		Phase = CraneMachinePhase.Release;
		if (isMagnetOn)
		{
			claw.magnet.ClaimItems();
			UseMagnet(false);
		}
		claw.OpenClaw(ReturnToStart, true);
	}

	void ReturnToStart()
	{
		Phase = CraneMachinePhase.ToStart;
		claw.ReturnToStart(Finish, true);
	}

	void Finish()
	{
		claw.CloseClaw();
		Phase = CraneMachinePhase.Idle;
		inputManager.ResetState();
		manager.UpdatePhase(inputManager.GetCraneButtonState());
		manager.EnableCraneButton(true);
		manager.ActivatePowerupMenu(true);
	}

	public void UseMagnet(bool isEnabled)
	{
		isMagnetOn = isEnabled;
		claw.ActivateMagnet(isEnabled);
	}
}
