using UnityEngine;

namespace CoinDozer
{
	/// <summary>
	/// A wall of the coin pusher that a power-up raises: Activate plays its clip, whose events call
	/// the wall's hooks; the hook at the clip's end lowers it (Deactivate), after which it can be
	/// raised again.
	/// </summary>
	[RequireComponent(typeof(Animator))]
	public class MovableWall : MonoBehaviour
	{
		public DividerState state = DividerState.Down;

		public bool CanActivate()
		{
			return state == DividerState.Down;
		}

		public void Activate()
		{
			state = DividerState.GoingUp;
			GetComponent<Animator>().SetTrigger("Activate");
		}

		public void Deactivate()
		{
			state = DividerState.Down;
		}
	}
}
