using UnityEngine;

/// <summary>
/// Plays the claw's way up with its grab.
/// </summary>
public class CraneGrabPlayer : MonoBehaviour
{
	public Animator animator;

	public void DidBeginRoute()
	{
		animator.SetTrigger("BeginRoute");
	}
}
