using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows which page of how many is in view.
/// </summary>
public class Pager : MonoBehaviour
{
	public Text label;

	int max;

	public void SetMax(int max)
	{
		this.max = max;
	}

	public void Select(int index)
	{
		label.text = (index + 1) + " / " + max;
	}
}
