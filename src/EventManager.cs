/*
 * Wraps each typed listener in an untyped delegate that casts the event back to its type, chains
 * the wrappers of one event type into a single multicast delegate keyed by that type, and
 * remembers each listener's wrapper so RemoveListener can take out that same wrapper.
 */
using System;
using System.Collections.Generic;
using Lanretor.Util;

/// <summary>
/// Delivers game events to the listeners of their type. A listener added twice is called once.
/// </summary>
public class EventManager : SingletonBehaviour<EventManager>
{
	public delegate void EventDelegate<T>(T e) where T : GameEvent;
	private delegate void EventDelegate(GameEvent e);

	private Dictionary<Type, EventDelegate> _delegates = new Dictionary<Type, EventDelegate>();
	private Dictionary<Delegate, EventDelegate> _delegateLookup = new Dictionary<Delegate, EventDelegate>();

	public void AddListener<T>(EventDelegate<T> del) where T : GameEvent
	{
		if (_delegateLookup.ContainsKey(del))
		{
			return;
		}
		EventDelegate internalDelegate = (e) => del((T)e);
		_delegateLookup[del] = internalDelegate;

		EventDelegate current;
		if (_delegates.TryGetValue(typeof(T), out current))
		{
			_delegates[typeof(T)] = current + internalDelegate;
		}
		else
		{
			_delegates[typeof(T)] = internalDelegate;
		}
	}

	public void RemoveListener<T>(EventDelegate<T> del) where T : GameEvent
	{
		EventDelegate internalDelegate;
		if (!_delegateLookup.TryGetValue(del, out internalDelegate))
		{
			return;
		}
		EventDelegate current;
		if (_delegates.TryGetValue(typeof(T), out current))
		{
			current -= internalDelegate;
			// Removing the last wrapper leaves null, so the type's entry is dropped rather than
			// stored as null.
			if (current == null)
			{
				_delegates.Remove(typeof(T));
			}
			else
			{
				_delegates[typeof(T)] = current;
			}
		}
		_delegateLookup.Remove(del);
	}

	public void TriggerEvent(GameEvent e)
	{
		EventDelegate del;
		// Looks up the event's exact runtime type, so listeners of a base event type are not
		// called for a derived event.
		if (_delegates.TryGetValue(e.GetType(), out del))
		{
			del(e);
		}
	}
}
