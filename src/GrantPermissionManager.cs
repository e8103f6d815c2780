using UnityEngine;

/// <summary>
/// The video ads need the device's write permission. Before the device asks for it, the player is
/// told why in the GrantPermission modal; the request follows when that modal closes.
/// </summary>
public class GrantPermissionManager : MonoBehaviour
{
	public bool hasWritePermission;

	public bool HasWritePermission()
	{
		return hasWritePermission;
	}

	public void RequestPermission()
	{
		Grid.modalManager.ShowModal(ModalGroupType.GrantPermission);
	}

	public void PermissionModeFinish()
	{
		hasWritePermission = true;
	}
}
