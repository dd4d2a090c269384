/// <summary>
/// Four jump phases, Neutral (0) through End (3), in declared order.
/// </summary>
public enum JumpState {
	Neutral,
	Start,
	InAir,
	End
}
