using UnityEngine;

/// <summary>
/// Scales its sprite by depth, so things further back (larger z) look smaller. scaleMultiplier
/// is an extra factor that other scripts animate (hover, gift pulse); offs shifts the depth of all.
/// </summary>
public class ScaleByZ : MonoBehaviour
{
    public static float offs;

    public float scaleMultiplier = 1f;
    // Share of the scale lost per unit of depth.
    public float depthScale = 0.05f;

    Vector3 baseScale;

    void Awake()
    {
        baseScale = transform.localScale;
    }

    void LateUpdate()
    {
        float depth = transform.position.z + offs;
        transform.localScale = baseScale * (scaleMultiplier * (1f - depth * depthScale));
    }
}
