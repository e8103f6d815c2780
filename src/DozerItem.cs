using UnityEngine;

//used in save data
[System.Serializable]
public class DozerItem : BaseItem {
	/// <summary>
	/// Dozer coins share prefabs, so this int is what tells one coin's worth from another.
	/// </summary>
	public int value;	//dozer coins do not have unique prefabs. defined by their values in this int
	private float distToGround;
	private bool _isGrounded;

	/// <summary>
	/// Start and OnDestroy publish paired add and remove signals only for the "Coin" key, so
	/// listeners can keep a running count.
	/// </summary>
	void Start() {
		Collider col = GetComponent<Collider>();
		distToGround = col.bounds.extents.y;
		_isGrounded = Physics.Raycast(transform.position, -Vector3.up, distToGround + 0.1f);
		if (key == "Coin") {
			Signals.SignalManager.Instance.Publish("DozerCoinAdded");
		}
	}

	void OnDestroy() {
		if (key == "Coin") {
			Signals.SignalManager.Instance.Publish("DozerCoinRemoved");
		}
	}

	/// <summary>
	/// Casts from the pivot down to half the collider height plus a 0.1 margin, using the extent
	/// cached in Start.
	/// </summary>
	public bool IsGrounded { get{return Physics.Raycast(transform.position, -Vector3.up, distToGround + 0.1f);}}

	public override int GetValue () {
		return value;
	}
}
