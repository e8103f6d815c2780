using UnityEngine;

/// <summary>
/// One rack of the prize wall and its shelves.
/// </summary>
public class Rack : MonoBehaviour
{
	public Shelf[] shelves;
}
