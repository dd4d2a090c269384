/// <summary>
/// Two states, InPlace (0) and Moving (1); InPlace is the default.
/// </summary>
public enum ProgresState  {
	InPlace,
	Moving,
}
