/*
 * Swipe listener for 2D moves, flicks and gesture stops, with the same shape as IDragControl.
 */
using UnityEngine;

public interface ISwipeControl
{
	void DidMove(Vector2 direction);
	void DidFlick(Vector2 direction);
	void DidStopGesture();
}
