using UnityEngine;
using System.Collections;

/// <summary>
/// The UFO above the claw; its light changes colour with the claw's state.
/// </summary>
public class UFO : MonoBehaviour
{
	public Light ufoLight;

	public void AnimateColor(Color color, float duration)
	{
		StopAllCoroutines();
		StartCoroutine(AnimateColorRoutine(color, duration));
	}

	IEnumerator AnimateColorRoutine(Color color, float duration)
	{
		Color startColor = ufoLight.color;
		for (float progress = 0; progress < 1; progress += Time.deltaTime / duration)
		{
			ufoLight.color = Color.Lerp(startColor, color, progress);
			yield return null;
		}
		ufoLight.color = color;
	}
}
