using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Turns a finger on the screen into gestures for its delegate: a drag moves, a fast drag that
/// ends is a flick, a touch that hardly moves is a press.
/// </summary>
public class PanControl : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler
{
	public IPanControl iDelegate;
	public float moveScale = 0.01f;
	public float pressDistance = 10f;
	public float flickSpeed = 500f;

	Vector2 startPosition;
	Vector2 lastPosition;
	float startTime;

	public void OnPointerDown(PointerEventData eventData)
	{
		startPosition = lastPosition = eventData.position;
		startTime = Time.time;
	}

	public void OnDrag(PointerEventData eventData)
	{
		Vector2 delta = eventData.position - lastPosition;
		lastPosition = eventData.position;
		iDelegate.DidMove(new Vector3(delta.x, delta.y, 0) * moveScale);
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		Vector2 moved = lastPosition - startPosition;
		float elapsed = Mathf.Max(Time.time - startTime, Time.deltaTime);
		if (moved.magnitude < pressDistance)
		{
			iDelegate.DidPress(new Vector3(lastPosition.x, lastPosition.y, 0));
		}
		else if (moved.magnitude / elapsed > flickSpeed)
		{
			iDelegate.DidFlick(new Vector3(moved.x, moved.y, 0));
		}
		iDelegate.DidStopGesture();
	}
}
