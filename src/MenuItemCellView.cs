/*
 * Scroller cell for one menu item. SetItem stores the item, shows its image and enables the button
 * only for selectable items. SelectMenuItem passes the stored item to OnSelectMenuItem, which
 * Start connects to the scene's GameMenu so that the item's scene loads.
 */
using PocketArcade.Menu;
using EnhancedUI.EnhancedScroller;
using UnityEngine;
using UnityEngine.UI;



public class MenuItemCellView : EnhancedScrollerCellView
{
    public MenuItem.MenuItemEvent OnSelectMenuItem;

    MenuItem menuItem;
    public Button itemButton;
    public Image itemImage;
    public Image blocker;

    public void Start()
    {
        var gameMenu = FindObjectOfType<GameMenu>();
        OnSelectMenuItem.AddListener(gameMenu.OnSelectMenuItem);
    }

    public void SetItem(MenuItem item)
    {
        menuItem = item;
        itemImage.sprite = item.menuItemImage;
        itemButton.enabled = item.isSelectable;
    }

    public void SelectMenuItem()
    {
        if (OnSelectMenuItem != null)
        {
            OnSelectMenuItem.Invoke(menuItem);
            // Post a Show Interstitial Request
            // Show when a game is played
            CcClass.post_show_inter(2, 1L);
        }
    }
}
