/// <summary>
/// Shop row layouts: header, item grid, single item or bundle.
/// </summary>
public enum ShopRowType
{
	Header,
	ItemGrid,
	ItemSingle,
	ItemBundle
}
