using UnityEngine;

/// <summary>
/// Shrinks to pressedScale while clicked is set and grows back when it clears.
/// </summary>
public class UIAnimatedButton : MonoBehaviour
{
    public bool clicked;
    public float pressedScale = 0.9f;
    public float smoothTime = 0.05f;

    Vector3 baseScale;
    float scale = 1f;
    float scaleVelocity;

    void Awake()
    {
        baseScale = transform.localScale;
    }

    void Update()
    {
        scale = Mathf.SmoothDamp(scale, clicked ? pressedScale : 1f, ref scaleVelocity, smoothTime);
        transform.localScale = baseScale * scale;
    }
}
