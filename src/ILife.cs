/// <summary>
/// Contract notified when lives run out.
/// </summary>
public interface ILife
{
	void OnLifeEmpty();
}
