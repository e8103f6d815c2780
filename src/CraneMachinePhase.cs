/// <summary>
/// Crane machine phases listed Idle through ToStart, numbered 0 to 8.
/// </summary>
public enum CraneMachinePhase { 
	Idle, 
	CanMove,
	Open,
	Down, 
	Grab, 
	Up, 
	Release, 
	ToDrop, 
	ToStart 
}
