using UnityEngine;

/// <summary>
/// Slowly turns an inspected prize so it is seen from every side.
/// </summary>
public class ObjectRotator : MonoBehaviour
{
	public float degreesPerSecond = 45f;

	void Update()
	{
		transform.Rotate(Vector3.up, degreesPerSecond * Time.deltaTime);
	}
}
