/*
 * Pan listener for 3D moves, flicks, presses at a position, and stops.
 */
using UnityEngine;

public interface IPanControl
{
	void DidMove(Vector3 direction);
	void DidFlick(Vector3 direction);
	void DidPress(Vector3 position);
	void DidStopGesture();
}
