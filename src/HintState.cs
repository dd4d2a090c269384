/// <summary>
/// Three hint states: Disable (0), Enable (1) and Destroy (2).
/// </summary>
public enum HintState {
	Disable,
	Enable,
	Destroy
}
