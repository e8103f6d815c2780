/*
 * Confirming opens a fixed store URL after the base confirm runs.
 */
using UnityEngine;

public class ReviewRequestModal : BaseModal
{
	public override void Confirm ()
	{
		base.Confirm ();
		Application.OpenURL("market://details?id=com.tallanix.pocketarcade");
	}
}
