/*
 * Purchase-failure modal that adds nothing to BaseModal's behavior.
 */
using UnityEngine;
using UnityEngine.UI;

public class PurchaseFailedModal : BaseModal
{
}
