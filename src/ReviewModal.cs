/*
 * The review prompt modal. Show, confirm, cancel and close each keep the base behavior and then
 * send their own analytics event tagged with the running app version, so the prompt's outcomes can
 * be counted per version.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Analytics;
using System.Collections.Generic;

public class ReviewModal : BaseModal
{
	public override void Show ()
	{
		base.Show ();
		Dictionary<string, object> eventData = new Dictionary<string, object>();
		eventData.Add("version", Application.version);
		Analytics.CustomEvent("event_show_review_nag", eventData);
	}

	public override void Confirm ()
	{
		base.Confirm ();
		Dictionary<string, object> eventData = new Dictionary<string, object>();
		eventData.Add("version", Application.version);
		Analytics.CustomEvent("event_accept_review_nag", eventData);
	}

	public override void Cancel ()
	{
		base.Cancel ();
		Dictionary<string, object> eventData = new Dictionary<string, object>();
		eventData.Add("version", Application.version);
		Analytics.CustomEvent("event_decline_review_nag", eventData);
	}

	public override void Close ()
	{
		base.Close ();
		Dictionary<string, object> eventData = new Dictionary<string, object>();
		eventData.Add("version", Application.version);
		Analytics.CustomEvent("event_close_review_nag", eventData);
	}
}
