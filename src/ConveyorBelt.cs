using UnityEngine;

/// <summary>
/// The food crane's belt; an item leaving it without the claw drops its BeltItem.
/// </summary>
public class ConveyorBelt : MonoBehaviour
{
}
