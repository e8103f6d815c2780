using UnityEngine;
using System.Collections;

/// <summary>
/// The machine's camera; ShakeCamera jolts it for a moment.
/// </summary>
public class GameCamera : MonoBehaviour
{
	public void ShakeCamera(float duration, float magnitude)
	{
		StartCoroutine(Shake(duration, magnitude));
	}

	IEnumerator Shake(float duration, float magnitude)
	{
		Vector3 start = transform.localPosition;
		for (float time = 0; time < duration; time += Time.deltaTime)
		{
			transform.localPosition = start + Random.insideUnitSphere * magnitude;
			yield return null;
		}
		transform.localPosition = start;
	}
}
