/*
 * Modal text asking the player to confirm a membership purchase that replaces the active one, with
 * the enum name inserted as the type.
 */
using UnityEngine;
using UnityEngine.UI;

public class MembershipWarningModal : MonoBehaviour {

	public Text membershipWarning;

	public void SetMembershipType(MembershipType membershipType){
		membershipWarning.text = "Are you sure you want to\nbuy a "+ membershipType + " Membership?\n\nThis will replace your\ncurrent active membership.";
	}
}
