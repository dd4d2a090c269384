/// <summary>
/// Three show states; Delay is 0, so it is the default.
/// </summary>
public enum ShowState {
	Delay,
	Show,
	Hide,
}
