using UnityEngine;
using Lanretor.Social;

/// <summary>
/// Asks the player to sign in with Facebook; confirming starts the login and closes the modal.
/// </summary>
public class FacebookLoginModal : BaseModal
{
	public override void Confirm()
	{
		base.Confirm();
		FacebookManager.Instance.LogInWithReadPermissions();
		Close();
	}
}
