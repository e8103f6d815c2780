/// <summary>
/// Machine run states: started, paused or stopped, the same members as HoopState.
/// </summary>
public enum MachineState
{
	Started,
	Paused,
	Stopped
}
