using UnityEngine;
using System;

/// <summary>
/// The hoop machine's running state: started, or paused (OnPauseGame tells the parts to stop).
/// </summary>
public class HoopMachine : MonoBehaviour
{
	public event Action OnPauseGame;

	public HoopState State { get; private set; }

	public bool IsStarted
	{
		get { return State == HoopState.Started; }
	}

	void Awake()
	{
		State = HoopState.Stopped;
	}

	public void StartGame()
	{
		State = HoopState.Started;
	}

	public void PauseGame()
	{
		State = HoopState.Paused;
		if (OnPauseGame != null)
		{
			OnPauseGame();
		}
	}
}
