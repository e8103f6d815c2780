using UnityEngine;

/// <summary>
/// A mole of the whack-a-mole machine, which IWhackamole reports on. The machine itself is not
/// among these scripts.
/// </summary>
public class Mole : MonoBehaviour
{
}
