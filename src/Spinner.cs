using UnityEngine;

/// <summary>
/// The busy indicator shown over the game while a purchase or an ad is pending.
/// </summary>
public class Spinner : MonoBehaviour
{
	public void Show()
	{
		gameObject.SetActive(true);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}
}
