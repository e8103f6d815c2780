/*
 * Drag listener for 2D moves, flicks and gesture stops.
 */
using UnityEngine;

public interface IDragControl
{
	void DidMove(Vector2 direction);
	void DidFlick(Vector2 direction);
	void DidStopGesture();
}
