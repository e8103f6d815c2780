/// <summary>
/// A round of the hoop machine: its time, the score that passes it, and the chances of the bonus
/// round's prizes.
/// </summary>
[System.Serializable]
public class LevelData
{
	public float time = 30f;
	public int targetScore = 10;
	public float singleCoinChance = 60f;
	public float coinBundleChance = 30f;
	public float prizeChance = 10f;
}
