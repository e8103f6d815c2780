/*
 * Tracks whether the object is touching the claw arm, and when it leaves a conveyor belt while not
 * held it removes its own BeltItem component (Destroy(this) targets the component, not the
 * GameObject).
 */
using UnityEngine;

public class BeltItem : MonoBehaviour
{
	bool isPickedUpByClaw;
	
	void OnCollisionEnter(Collision collision) {
	}
	
	void OnCollisionStay(Collision collision) {
		if (collision.collider.gameObject.layer == LayerMask.NameToLayer("ClawArm")) {
			isPickedUpByClaw = true;
		}
	}
	
	void OnCollisionExit(Collision collision) {
		ConveyorBelt belt = collision.collider.GetComponent<ConveyorBelt> ();
		if (belt != null && !isPickedUpByClaw) {
			Destroy(this);
		}
		if (collision.collider.gameObject.layer == LayerMask.NameToLayer("ClawArm")) {
			isPickedUpByClaw = false;
		}
	}
}
