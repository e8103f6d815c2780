/*
 * Draws this transform's unit box as a yellow wire cube in the editor.
 */
using UnityEngine;

namespace CoinDozer {
	public class CustomCollider : MonoBehaviour {
		void OnDrawGizmos() {
			Gizmos.matrix = transform.localToWorldMatrix;
			Gizmos.color = Color.yellow;
			Gizmos.DrawWireCube(Vector3.zero, Vector3.one);
		}
	}
}
