/// <summary>
/// Three timer states: None (0), Counting (1) and Completed (2).
/// </summary>
public enum TimerState {
	None,
	Counting,
	Completed,
}
