/// <summary>
/// Two sides, Left (0) and Right (1); Left is the default.
/// </summary>
public enum WaitingSide {
	Left,
	Right
}
