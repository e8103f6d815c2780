/// <summary>
/// Collect area contract, told when an item of BaseItem type is collected.
/// </summary>
public interface ICollectArea<T> where T : BaseItem {
	void DidCollectItem (T item);
}
