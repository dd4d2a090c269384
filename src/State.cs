/// <summary>
/// Two states, NONE (0) and DRAG (1); NONE is the default.
/// </summary>
public enum State  {
	NONE,
	DRAG
}
