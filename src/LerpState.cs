/// <summary>
/// Seven lerp modes; Neutral (0) is the default and LoopToCurve is 6.
/// </summary>
public enum LerpState  {
	Neutral,
	Lerp,
	Delay,
	RandomScale,
	CustomScale,
	ScaleToCurve,
	LoopToCurve,
}
