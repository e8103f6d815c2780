/*
 * Crane item that can be reserved so it is not selectable, remembers its scale at Start, and sets
 * an emission color on the materials of its child mesh renderers.
 */
using UnityEngine;

public class CraneItem : BaseItem
{
	public int coinValue;
	public Vector3 startScale;
	private MeshRenderer[] meshRenderers;
	
	bool isReserved = false;
	public void SetReserve(bool shouldReserve)
	{
		this.isReserved = shouldReserve;
	}
	
	public bool CanSelect() {
		return !isReserved;
	}
	
	void Start() {
		this.startScale = this.transform.localScale;
		meshRenderers = this.GetComponentsInChildren<MeshRenderer>();
	}
	
	public void SetEmissionColor(Color targetEmission)
	{
		// meshRenderers is filled in Start, so this needs Start to have run first.
		foreach(var renderer in meshRenderers)
		{
			foreach(var material in renderer.materials)
			{
				material.SetColor("_EmissionColor", targetEmission);
			}
		}
	}
}
