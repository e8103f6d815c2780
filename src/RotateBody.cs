using UnityEngine;

/// <summary>
/// Turns its object steadily about an axis.
/// </summary>
public class RotateBody : MonoBehaviour
{
	public float rotationSpeed;
	public Vector3 rotationAxis;

	void Update()
	{
		transform.Rotate(rotationAxis, rotationSpeed * Time.deltaTime);
	}
}
