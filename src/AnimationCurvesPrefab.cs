using UnityEngine;

/// <summary>
/// class data structure for simple holding of AnimationCurves.
/// </summary>
public class AnimationCurvesPrefab : MonoBehaviour
{
    public AnimationCurve[] animationCurves;
    /// <summary>
    /// Returns animationCurve by AnimationCurves type.
    /// </summary>
    public AnimationCurve GetCurveByType(AnimationCurves _type) {
        // The enum value is the array index, so the array order must match AnimationCurves.
        return animationCurves[(int)_type];
    }
}
