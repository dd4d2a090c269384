/// <summary>
/// Three position modes: Delay (0), Random (1) and Fixed (2).
/// </summary>
public enum LerpPositionState  {
	Delay,
	Random,
	Fixed,
}
