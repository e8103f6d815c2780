/*
 * Base for powerups: Use logs an analytics event, starts the duration timer when one applies and
 * raises the use event. When the timer finishes, the end-of-duration event is raised.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;

public abstract class BasePowerup : MonoBehaviour 
{
    public PowerupType powerupType;
	public CountdownTimer powerupTimer;	
	public float duration;

    protected Action _onUsePowerupEvent;
    public event Action OnUsePowerupEvent
    {
        add
        {
            // Removing the handler before adding it means each handler is subscribed at most once,
            // however many times it is added.
            _onUsePowerupEvent -= value;
            _onUsePowerupEvent += value;
        }
        remove
        {
            _onUsePowerupEvent -= value;
        }
    }

    protected Action _onEndPowerupDurationEvent;
    public event Action OnEndPowerupDurationEvent
    {
        add
        {
            _onEndPowerupDurationEvent -= value;
            _onEndPowerupDurationEvent += value;
        }
        remove
        {
            _onEndPowerupDurationEvent -= value;
        }
    }

    /// <summary>
    /// Subclasses must call this so the timer gets the duration and the finish callback; without
    /// it, the end event never fires.
    /// </summary>
    protected void Initialize()
    {
		powerupTimer.countdownTime = duration;

		powerupTimer.OnTimerFinish += OnPowerupTimerFinish;
	}
	
	public virtual void Use(int amount)
	{
        Analytics.CustomEvent("event_use_powerup", new System.Collections.Generic.Dictionary<string, object> {
            { "type", powerupType.ToString() }
        });
        
        // Powerups with zero or negative duration, or with no timer, skip the timer and so never
        // raise the end event.
        if (powerupTimer != null && duration > 0)
			powerupTimer.StartTimer();

        if (_onUsePowerupEvent != null)
            _onUsePowerupEvent();
    }
    
    private void OnPowerupTimerFinish()
	{
        if (_onEndPowerupDurationEvent != null)
            _onEndPowerupDurationEvent();
	}
}
