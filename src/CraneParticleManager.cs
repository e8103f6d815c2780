using UnityEngine;

/// <summary>
/// Holds a crane scene's particle effects.
/// </summary>
public class CraneParticleManager : MonoBehaviour
{
}
