/*
 * Menu entry data; isActive decides whether the scroller includes the entry, and isSelectable
 * turns its cell button on or off.
 */
using UnityEngine;
using UnityEngine.Events;

namespace PocketArcade.Menu {

	[System.Serializable]
	public class MenuItem
	{
		public Sprite menuItemImage;
		public string gameSceneKey;
		public bool isSelectable = true;
		public bool isActive = true;

		[System.Serializable]
		public class MenuItemEvent : UnityEvent<MenuItem>
		{
		}
	}
}
