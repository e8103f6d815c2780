/*
 * Asset that lists the menu entries; MenuScrollerController copies this list and drops the
 * inactive items.
 */
using PocketArcade.Menu;
using UnityEngine;
using System.Collections.Generic;

[CreateAssetMenu()]
public class MenuData : ScriptableObject
{
	public List<MenuItem> menuItemList;
}
