using UnityEngine;

/// <summary>
/// Dropped into the crane, the bomb explodes after startTime seconds and throws the items around it.
/// </summary>
public class Bomb : MonoBehaviour
{
	public float startTime = 2f;
	public float radius = 3f;
	public float force = 500f;

	void Start()
	{
		Invoke("Explode", startTime);
	}

	void Explode()
	{
		foreach (Collider collider in Physics.OverlapSphere(transform.position, radius))
		{
			if (collider.attachedRigidbody != null)
			{
				collider.attachedRigidbody.AddExplosionForce(force, transform.position, radius);
			}
		}
		Destroy(gameObject);
	}
}
