using UnityEngine;

/// <summary>
/// A prize on the wall: shown only once collected, and brought up close when pressed.
/// </summary>
[RequireComponent(typeof(Rigidbody))]
public class WallItem : MonoBehaviour
{
	public string key;
	public string description;
	public bool unlocked;
	public Vector3 startPosition;
	public Quaternion startRotation;
}
