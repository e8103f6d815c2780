using UnityEngine;
using System;

/// <summary>
/// Counts up to countdownTime while running. Timer is the time counted so far; OnTimerCount gets it
/// every frame. At the end the timer stops and resets, then OnTimerFinish is raised.
/// </summary>
public class CountdownTimer : MonoBehaviour
{
	public float countdownTime = 60f;

	public float Timer { get; set; }
	public bool IsRunning { get; private set; }

	public event Action<float> OnTimerCount;
	public event Action OnTimerFinish;

	public void StartTimer()
	{
		IsRunning = true;
	}

	public void PauseTimer()
	{
		IsRunning = false;
	}

	public void StopTimer()
	{
		IsRunning = false;
		Timer = 0;
	}

	public void ResetTimer()
	{
		Timer = 0;
	}

	void Update()
	{
		if (!IsRunning)
		{
			return;
		}
		Timer += Time.deltaTime;
		if (Timer >= countdownTime)
		{
			StopTimer();
			if (OnTimerFinish != null) { OnTimerFinish(); }
			return;
		}
		if (OnTimerCount != null) { OnTimerCount(Timer); }
	}
}
