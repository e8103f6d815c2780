/*
 * Flattens the selected tab of Grid.shopManager.shopData into a row list and serves it to an
 * EnhancedScroller as the scroller's delegate. SelectTab marks one tab button, rebuilds the list
 * and reloads the scroller. The scroller then asks for the row count, each row's size and a
 * recycled cell view filled from that row.
 */
using UnityEngine;
using System.Collections.Generic;
using EnhancedUI.EnhancedScroller;

/// <summary>
/// Lists the selected tab of the shop's rows in its scroller: each group's header, then its rows,
/// each in the cell view of its row type.
/// </summary>
public class ShopScrollerController : MonoBehaviour, IEnhancedScrollerDelegate
{
	public EnhancedScroller scroller;
	public ShopHeaderCellView headerCellViewPrefab;
	public ShopHorizontalGridCellView gridCellViewPrefab;
	public PowerupCellView powerupCellViewPrefab;
	public PromoCellView promoCellViewPrefab;
	public ShopSingleItemCellView bundleCellViewPrefab;
	public List<ShopGroupTab> tabs;
	public float headerSize = 100f;
	public float gridSize = 400f;
	public float singleSize = 200f;

	/// <summary>
	/// Headers and group rows in display order, and a scroller data index indexes this list: one
	/// group with a header and two rows gives indices 0, 1 and 2.
	/// </summary>
	private List<ShopRow> rows = new List<ShopRow>();
	private int selectedTab;

	void Start()
	{
		// Set before SelectTab so the reload it triggers has a delegate to query.
		scroller.Delegate = this;
		SelectTab(0);
	}

	public void SelectTab(int tab)
	{
		selectedTab = tab;
		for (int i = 0; i < tabs.Count; i++)
		{
			if (i == tab) { tabs[i].Select(); } else { tabs[i].Deselect(); }
		}
		ReloadData();
	}

	public void ReloadData()
	{
		rows.Clear();
		foreach (ShopRowData.ShopGroup group in Grid.shopManager.shopData.tabs[selectedTab].groups)
		{
			// A group without a header adds only its rows.
			if (group.headerRow != null)
			{
				rows.Add(group.headerRow);
			}
			rows.AddRange(group.rows);
		}
		scroller.ReloadData();
	}

	public int GetNumberOfCells(EnhancedScroller scroller)
	{
		return rows.Count;
	}

	public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
	{
		switch (rows[dataIndex].rowType)
		{
			case ShopRowType.Header: return headerSize;
			case ShopRowType.ItemGrid: return gridSize;
			// Bundle and single rows share singleSize.
			default: return singleSize;
		}
	}

	public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
	{
		ShopRow row = rows[dataIndex];
		switch (row.rowType)
		{
			case ShopRowType.Header:
				ShopHeaderCellView header = (ShopHeaderCellView)scroller.GetCellView(headerCellViewPrefab);
				header.SetData((HeaderShopRow)row);
				return header;
			case ShopRowType.ItemGrid:
				ShopHorizontalGridCellView grid = (ShopHorizontalGridCellView)scroller.GetCellView(gridCellViewPrefab);
				grid.SetData((GridShopRow)row);
				return grid;
			case ShopRowType.ItemBundle:
				ShopSingleItemCellView bundle = (ShopSingleItemCellView)scroller.GetCellView(bundleCellViewPrefab);
				bundle.SetItem(((SpecialPromoRow)row).item);
				return bundle;
			default:
				SingleShopRow singleRow = (SingleShopRow)row;
				// Every other row type is cast to SingleShopRow; the Powerup kind gets the
				// power-up prefab, any other kind the promo prefab.
				ShopSingleItemCellView single = (ShopSingleItemCellView)scroller.GetCellView(singleRow.singleRowType == SingleRowType.Powerup ? (ShopSingleItemCellView)powerupCellViewPrefab : promoCellViewPrefab);
				single.SetData(singleRow);
				return single;
		}
	}
}
