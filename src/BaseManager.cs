/*
 * Base for managers that initialize themselves and write their state into save data.
 */
using UnityEngine;
using Lanretor.Util;

public abstract class BaseManager: BaseBehaviour
{
	public abstract void Initialize ();
	public abstract void SaveData ();
}
