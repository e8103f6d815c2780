/*
 * Declares a BaseModal subclass with no members; all behaviour is inherited.
 */
using UnityEngine;

public class NoCoinsWarningModal : BaseModal
{
}
