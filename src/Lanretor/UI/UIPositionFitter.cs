using UnityEngine;
using UnityEngine.UI;

namespace Lanretor.UI
{
	/// <summary>
	/// Keeps this rect inside its parent's rect; each layout pass moves it back in along one axis.
	/// </summary>
	[ExecuteInEditMode]
	[RequireComponent(typeof(RectTransform))]
	public class UIPositionFitter : UnityEngine.EventSystems.UIBehaviour, ILayoutSelfController
	{
		public void SetLayoutHorizontal()
		{
			Fit(0);
		}

		public void SetLayoutVertical()
		{
			Fit(1);
		}

		private void Fit(int axis)
		{
			RectTransform rect = transform as RectTransform;
			RectTransform parentRect = transform.parent as RectTransform;
			if (rect == null || parentRect == null)
			{
				return;
			}
			float half = (parentRect.rect.size[axis] - rect.rect.size[axis]) / 2f;
			Vector2 position = rect.anchoredPosition;
			position[axis] = Mathf.Clamp(position[axis], -Mathf.Max(half, 0), Mathf.Max(half, 0));
			rect.anchoredPosition = position;
		}
	}
}
