/// <summary>
/// Two values, First (0) and Second (1); First is the default.
/// </summary>
public enum Pod {
	First,
	Second
}
