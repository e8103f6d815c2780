using UnityEngine;

/// <summary>
/// Keeps the camera turned to its target.
/// </summary>
public class CameraLookAt : MonoBehaviour
{
	public Transform targetTransform;

	void LateUpdate()
	{
		if (targetTransform != null)
		{
			transform.LookAt(targetTransform);
		}
	}
}
