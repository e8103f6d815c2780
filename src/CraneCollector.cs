using UnityEngine;

/// <summary>
/// The crane's chute: an item falling in is collected, with the collect effect.
/// </summary>
public class CraneCollector : CollectArea<CraneItem>
{
	public CraneManager manager;

	protected override void OnCollect()
	{
		manager.ShowParticle();
	}
}
