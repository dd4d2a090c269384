/*
 * Grows this object slightly while something hovers over it. That is either a dragged world object
 * overlapping its collider, or a touch that another script assigned through hoveringTouch and
 * hoverTouch. The hover flag moves animationTime between 0 and 1. That value is shaped by World's
 * first animation curve and smoothed, and the result scales the ScaleByZ multiplier.
 */
using UnityEngine;

public class HoverFeedback : MonoBehaviour
{
    public bool hovering;
    public float scaleStrength = 0.1f;
    float animationTime;

    float smoothScale;
    float scaleVelocity;
    public ScaleByZ scaleByZ;
    float startZScale;

    public bool hoveringTouch;
    public DorvaraTouch hoverTouch;

    public bool canHover;

    private void Awake()
    {
        startZScale = scaleByZ.scaleMultiplier;
        canHover = true;
    }

    void Update()
    {
        if (hoveringTouch && hoverTouch.touch.phase == TouchPhase.Ended)
        {
            hovering = false;
            hoveringTouch = false;
        }
        if (World.instance.isDraggingObject && World.instance.draggingObject != null)
        {
            var pos = World.instance.draggingObject.transform.position;
            int gameId = gameObject.GetInstanceID();
            
            var colliders = Physics2D.OverlapBoxAll(pos, Vector3.one * 0.5f, 0);
            
            hovering = false;
            for (int i = 0; i < colliders.Length; i++)
            {
                var col = colliders[i];
                // Only a collider on this same GameObject counts, and the result is canHover, so
                // hovering never turns on while canHover is false.
                if (col.gameObject.GetInstanceID() == gameId)
                {
                    hovering = true;
                    hovering = canHover;
                    break;
                }
            }
        }
        else if (!hoveringTouch)
        {
            hovering = false;
        }

        if (hovering)
        {
            // At rate 4, a full move from 0 to 1 takes a quarter of a second.
            animationTime += Time.deltaTime * 4;
        }
        else
        {
            animationTime -= Time.deltaTime * 4;
        }

        animationTime = Mathf.Clamp01(animationTime);

        float targetValue = 0;
        if (hovering)
        {
            targetValue = World.instance.animationCurves[0].Evaluate(animationTime);
        }
        else
        {
            // Mirroring the curve makes the shrink ease like the grow played backward.
            targetValue = 1 - World.instance.animationCurves[0].Evaluate(1 - animationTime);
        }
        smoothScale = Mathf.SmoothDamp(smoothScale, targetValue, ref scaleVelocity, 0.02f);

        // At full hover, with a curve value of 1 and scaleStrength 0.1, the multiplier is 1.1
        // times its starting value.
        scaleByZ.scaleMultiplier = startZScale * (1 + (smoothScale * scaleStrength));
    }
}
