/*
 * Serves as the EnhancedScroller delegate for the game menu carousel. Start copies the menu asset
 * without its inactive items and reloads the scroller, which then asks this class for the count,
 * widths and cells, with a separate prefab for the shop. DidSnap stores currentDataIndex whenever
 * a scroll settles, and the arrow buttons step from that index with wraparound.
 */
using PocketArcade;
using PocketArcade.Menu;
using EnhancedUI.EnhancedScroller;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class MenuScrollerController : MonoBehaviour, IEnhancedScrollerDelegate
{
    public MenuItemCellView menuCellViewPrefab;
    public MenuItemCellView menuShopCellViewPrefab;
    public EnhancedScroller scroller;
    public RectTransform scollerCanvas;
    public RectTransform scrollerContainer;
    public Button leftButton;
    public Button rightButton;

    
    public MenuData _data;
    List<MenuItem> menuItemList;
    int menuItemCount;
    int currentDataIndex;


    /// <summary>
    /// The arrows wrap modulo the active count minus this offset, so they never reach the last two
    /// items, and they need more than two active items.
    /// </summary>
    int menuIndexOffset = 2;

    void Awake()
    {
        RectTransform rt = scroller.GetComponent<RectTransform>();
        rt.anchorMin = Vector2.zero;
        rt.anchorMax = Vector2.one;
        rt.sizeDelta = Vector2.zero;
    }

    void Start()
    {
        scroller.Delegate = this;
        scroller.scrollerSnapped = DidSnap;

        menuItemList = new List<MenuItem>(_data.menuItemList);
        menuItemList.RemoveAll(x => x.isActive == false);
        menuItemCount = menuItemList.Count;

        scroller.ReloadData(0f);
    }

    public int GetNumberOfCells(EnhancedScroller scroller)
    {
        return menuItemCount;
    }

    public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
    {
        return scrollerContainer.rect.width;
    }

    public void DidSnap(EnhancedScroller scroller, int cellIndex, int dataIndex)
    {
        if (scroller.snapping)
        {
            scroller.snapping = false;
        }

        currentDataIndex = dataIndex;
    }

    public void ScrollToLastMachine()
    {
        // Searches the active items, as the scroller's data holds them; a missing scene gives -1,
        // clamped to 0.
        int menuIndex = _data.menuItemList.FindAll(x => x.isActive).FindIndex(x => x.gameSceneKey == Grid.gameManager.LoadedGameScene.key);

        // Mathf.Min with a single argument returns that argument unchanged, so only the lower
        // bound of 0 applies.
        menuIndex = Mathf.Max(0, Mathf.Min(menuIndex));

        StartCoroutine(ScrollRoutine(menuIndex));
    }

    IEnumerator ScrollRoutine(int menuIndex)
    {
        // Even a zero-second wait moves the jump to a later frame, after this object's Start has
        // reloaded the scroller.
        yield return new WaitForSeconds(0.00f);
        scroller.JumpToDataIndex(menuIndex, 0f, 0f, false, EnhancedScroller.TweenType.immediate, 0f, () =>
        {
            DidSnap(scroller, menuIndex, menuIndex);
        });
    }

    public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
    {
        MenuItem data = menuItemList[dataIndex];

        if (data.gameSceneKey == PAConstants.KEY_SHOP_SCENE){
            MenuItemCellView shopCell = scroller.GetCellView(menuShopCellViewPrefab) as MenuItemCellView;
            shopCell.SetItem(data);
            return shopCell;
        }else{
            MenuItemCellView cell = scroller.GetCellView(menuCellViewPrefab) as MenuItemCellView;
            cell.SetItem(data);
            return cell;
        }

     }

     /// <summary>
     /// Example with 7 active items, so modulus 5: from index 0, (0 - 1 + 7 - 2) % 5 = 4. Adding
     /// the reduced count keeps the dividend from going negative.
     /// </summary>
     public void MoveLeft(Button b)
     {
         // Actual menus are 2 less than the localMenus
		int localDataIndex = (currentDataIndex - 1 + menuItemCount - menuIndexOffset) % (menuItemCount - menuIndexOffset);
         ScrollToNextIndex(localDataIndex);
     }

     /// <summary>
     /// From index 4 with 7 active items, (4 + 1) % 5 wraps back to 0.
     /// </summary>
     public void MoveRight(Button b)
     {
         // Actual menus are 2 less than the localMenus
		 int localDataIndex = (currentDataIndex + 1) % (menuItemCount - menuIndexOffset);
         ScrollToNextIndex(localDataIndex);
     }

     private void ScrollToNextIndex(int index)
     {
         // The buttons and snapping stay off during the spring jump, so another press cannot start
         // a second jump. The callback turns them back on and records the index.
         leftButton.interactable = false;
         rightButton.interactable = false;
         scroller.snapping = false;

         scroller.JumpToDataIndex(index, 0f, 0f, false, EnhancedScroller.TweenType.spring, 0.1f, () =>
         {
             leftButton.interactable = true;
             rightButton.interactable = true;
             scroller.snapping = true;
             DidSnap(scroller, index, index);
         });
     }
}
