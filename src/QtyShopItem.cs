using UnityEngine;
using UnityEngine.UI;

public class QtyShopItem : MonoBehaviour {
	public Text itemQty;
	private int qty;

	public Button addButton;
	public Button subtractButton;

	/// <summary>
	/// Read-only outside this class.
	/// </summary>
	public int Qty { 
		get { 
			return qty; 
		} 
	}


	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}
