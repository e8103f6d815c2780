/*
 * Plain data holder with one game image sprite.
 */
using UnityEngine;

public class ScrollerData {
	public Sprite gameImage;
}
