/// <summary>
/// Hoop game run states: started, paused or stopped.
/// </summary>
public enum HoopState
{
	Started,
	Paused,
	Stopped
}
