using UnityEngine;

/// <summary>
/// A power-up of the whack-a-mole machine, which IWhackamolePowerupHandler checks and uses. The
/// machine itself is not among these scripts.
/// </summary>
public class WhackamolePowerup : MonoBehaviour
{
}
