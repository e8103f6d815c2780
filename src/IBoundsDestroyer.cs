/*
 * Contract that receives a GameObject item for destruction.
 */
using UnityEngine;

public interface IBoundsDestroyer
{
	void OnDestroyItem(GameObject item);
}
