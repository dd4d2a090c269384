/// <summary>
/// The value is an index into AnimationCurvesPrefab.animationCurves; Default is 0, the first curve.
/// </summary>
public enum AnimationCurves
{
    Default
}
