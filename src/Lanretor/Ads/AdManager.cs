/*
 * Defines an abstract singleton base for ad providers. Subclasses override ShowVideoAd and
 * ShowInterstitialAd, then report the outcome of a video ad by calling the protected Did methods.
 * Each of those methods raises its matching event with this manager as the argument. Each event
 * has one private delegate field behind it, and subscribers are notified only through those
 * protected methods.
 */
using System;
using Lanretor.Util;
using UnityEngine;

namespace Lanretor.Ads
{
	public abstract class AdManager : SingletonBehaviour<AdManager>
	{
		public event Action<AdManager> ShowedVideoAd
		{
			add
			{
				// Removing before adding means a handler added twice is registered only once and
				// fires once per raise, and a single remove then unsubscribes it completely.
				_showedVideoAd -= value;
				_showedVideoAd += value;
			}
			remove
			{
				_showedVideoAd -= value;
			}
		}

		public event Action<AdManager> LoadedVideoAd
		{
			add
			{
				_loadedVideoAd -= value;
				_loadedVideoAd += value;
			}
			remove
			{
				_loadedVideoAd -= value;
			}
		}

		public event Action<AdManager> FailedToShowVideoAd
		{
			add
			{
				_failedToShowVideoAd -= value;
				_failedToShowVideoAd += value;
			}
			remove
			{
				_failedToShowVideoAd -= value;
			}
		}

		public event Action<AdManager> FailedToLoadVideoAd
		{
			add
			{
				_failedToLoadVideoAd -= value;
				_failedToLoadVideoAd += value;
			}
			remove
			{
				_failedToLoadVideoAd -= value;
			}
		}

		public event Action<AdManager> ClosedVideoAd
		{
			add
			{
				_closedVideoAd -= value;
				_closedVideoAd += value;
			}
			remove
			{
				_closedVideoAd -= value;
			}
		}

		public event Action<AdManager> FinishedVideoAd
		{
			add
			{
				_finishedVideoAd -= value;
				_finishedVideoAd += value;
			}
			remove
			{
				_finishedVideoAd -= value;
			}
		}

		public event Action<AdManager> FailedToFinishVideoAd
		{
			add
			{
				_failedToFinishVideoAd -= value;
				_failedToFinishVideoAd += value;
			}
			remove
			{
				_failedToFinishVideoAd -= value;
			}
		}

		/// <summary>
		/// These are the backing delegates for the events above; each is null while nobody is
		/// subscribed.
		/// </summary>
		private Action<AdManager> _showedVideoAd;
		private Action<AdManager> _loadedVideoAd;
		private Action<AdManager> _failedToShowVideoAd;
		private Action<AdManager> _failedToLoadVideoAd;
		private Action<AdManager> _closedVideoAd;
		private Action<AdManager> _finishedVideoAd;
		private Action<AdManager> _failedToFinishVideoAd;
		
		/// <summary>
		/// The null check skips the raise when nobody is subscribed; invoking a null delegate would
		/// throw NullReferenceException.
		/// </summary>
		protected void DidFailToLoadVideoAd()
		{
			if (_failedToLoadVideoAd != null)
			{
				_failedToLoadVideoAd(this);
			}
		}

		protected void DidFailToShowVideoAd()
		{
			if (_failedToShowVideoAd != null)
			{
				_failedToShowVideoAd(this);
			}
		}

		protected void DidLoadVideoAd()
		{
			if (_loadedVideoAd != null)
			{
				_loadedVideoAd(this);
			}
		}

		protected void DidShowVideoAd ()
		{
			if (_showedVideoAd != null)
			{
				_showedVideoAd (this);
			}
		}

		protected void DidCloseVideoAd()
		{
			if (_closedVideoAd != null)
			{
				_closedVideoAd(this);
			}
		}

		protected void DidFinishVideoAd()
		{
			if (_finishedVideoAd != null)
			{
				_finishedVideoAd(this);
			}
		}

		protected void DidFailToFinishVideoAd()
		{
			if (_failedToFinishVideoAd != null)
			{
				_failedToFinishVideoAd(this);
			}
		}

		/// <summary>
		/// Does nothing in the base class, so calling it on a manager that doesn't override it
		/// raises no event at all.
		/// </summary>
		public virtual void ShowVideoAd()
		{
			
		}

		public virtual void ShowInterstitialAd()
		{
		}
	}
}
