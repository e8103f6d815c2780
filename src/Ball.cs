using UnityEngine;

/// <summary>
/// A ball of the hoop machine: held under a finger, then shot towards the hoop. Score is what it
/// earns through the hoop; a combo ball glows and scores more.
/// </summary>
[RequireComponent(typeof(Rigidbody))]
public class Ball : MonoBehaviour
{
	public BallType type;
	public int baseScore = 2;
	public ParticleSystem effect;

	public bool IsHeld { get; set; }
	public bool IsThrown { get; set; }
	public bool HasScored { get; set; }
	public int Score { get; set; }

	void Awake()
	{
		Score = baseScore;
	}

	public void ActivateEffect()
	{
		effect.Play();
	}

	public void DeactivateEffect()
	{
		effect.Stop();
		Score = baseScore;
	}

	/// <summary>
	/// Launches the ball upwards by velY and on towards the target, landing there under gravity.
	/// </summary>
	public void ShootBall(Vector3 target, float velY)
	{
		Rigidbody body = GetComponent<Rigidbody>();
		body.isKinematic = false;
		float flightTime = 2f * velY / -Physics.gravity.y;
		Vector3 flat = target - transform.position;
		body.velocity = new Vector3(flat.x / flightTime, velY, flat.z / flightTime);
	}
}
