/*
 * Floating coin-change label: each Spend or Earn call reparents and positions the banner, fires
 * the matching animator trigger and writes the signed amount into the text. The Transform
 * overloads forward to the explicit ones, and DidFinishAnimation destroys the whole banner, so one
 * banner shows a single change.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoinBanner : MonoBehaviour
{	
	public Animator animator;
	public Text text;
	
	/// <summary>
	/// Sets the parent first so the world position is placed correctly, then applies scale and
	/// rotation as local values under that new parent.
	/// </summary>
	private void Align(Transform parent, Vector3 position, Quaternion rotation, Vector3 scale) {
		transform.SetParent(parent);
		transform.position = position;
		transform.localScale = scale;
		transform.localRotation = rotation;
	}
	
	/// <summary>
	/// The cast truncates toward zero, so a size of 18.9 becomes font size 18.
	/// </summary>
	public void Resize(float size) {
		text.fontSize = (int) size;
	}

	/// <summary>
	/// These Transform overloads take the target's world position but its local rotation and scale,
	/// which are then applied as local values under parent.
	/// </summary>
	public void SpendAt(Transform parent, Transform target, int moveCost) {
		SpendAt(parent, target.position, target.localRotation, target.localScale, moveCost);
	}

	public void EarnAt(Transform parent, Transform target, int moveCost) {
		EarnAt(parent, target.position, target.localRotation, target.localScale, moveCost);
	}

	public void EarnBigAt(Transform parent, Transform target, int moveCost) {
		EarnBigAt(parent, target.position, target.localRotation, target.localScale, moveCost);
	}

	public void SpendBigAt(Transform parent, Transform target, int moveCost) {
		SpendBigAt(parent, target.position, target.localRotation, target.localScale, moveCost);
	}
	
	public void SpendAt(Transform parent, Vector3 position, Quaternion rotation, Vector3 scale, int moveCost) {
		Align(parent, position, rotation, scale);
		animator.SetTrigger("Spend");
		// For a moveCost of 5 the label reads "-5"; the Earn variants write "+5" instead.
		text.text = "-" + moveCost;
	}
	
	public void EarnAt(Transform parent, Vector3 position, Quaternion rotation, Vector3 scale, int moveCost) {
		Align(parent, position, rotation, scale);
		animator.SetTrigger("Earn");
		text.text = "+" + moveCost;
	}
	
	public void EarnBigAt(Transform parent, Vector3 position, Quaternion rotation, Vector3 scale, int moveCost) {
		Align(parent, position, rotation, scale);
		animator.SetTrigger("EarnBig");
		text.text = "+" + moveCost;
	}
	
	public void SpendBigAt(Transform parent, Vector3 position, Quaternion rotation, Vector3 scale, int moveCost) {
		Align(parent, position, rotation, scale);
		animator.SetTrigger("SpendBig");
		text.text = "-" + moveCost;
	}
	
	public void DidFinishAnimation() {
		Destroy(gameObject);
	}
}
