using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// While on, the claw's magnet holds the coins it touches; at the chute they are claimed.
/// </summary>
public class CraneMagnet : MonoBehaviour
{
	public CraneManager manager;
	public bool isOn;
	public ParticleSystem particles;

	List<CraneItem> items = new List<CraneItem>();

	void OnTriggerEnter(Collider collider)
	{
		CraneItem item = collider.GetComponent<CraneItem>();
		if (isOn && item != null && !item.isPrize && !items.Contains(item))
		{
			items.Add(item);
			item.transform.SetParent(transform);
		}
	}

	public void ClaimItems()
	{
		manager.ClaimItems(items);
		ClearData();
	}

	public void ClearData()
	{
		items = new List<CraneItem>();
	}
}
