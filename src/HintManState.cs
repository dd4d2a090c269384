/// <summary>
/// Two states, None (0) and Show (1); None is the default.
/// </summary>
public enum HintManState  {
	None,
	Show
}
