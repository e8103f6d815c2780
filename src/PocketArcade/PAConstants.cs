/*
 * Scene key constants; the shop key selects the shop cell prefab in the menu scroller.
 */
namespace PocketArcade {

	public class PAConstants
	{
		public const string KEY_SHOP_SCENE = "gs_shop";
		public const string KEY_MAIN_MENU_SCENE = "gs_main_menu";
	}
}
