using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fades its graphics together: 0 is clear, 1 is opaque.
/// </summary>
public class GraphicFader : MonoBehaviour
{
	public Graphic[] graphics;

	public void SetValue(float value)
	{
		foreach (Graphic graphic in graphics)
		{
			Color color = graphic.color;
			color.a = value;
			graphic.color = color;
		}
	}
}
