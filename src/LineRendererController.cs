/*
 * Draws a coloured line from this object to a point, and hides it again after pulseDuration
 * seconds by turning it clear. Subclasses get a per-frame hook through UpdateCall.
 */
using UnityEngine;

[RequireComponent(typeof(LineRenderer))]
public class LineRendererController : MonoBehaviour
{
    public Color color;
    public float pulseDuration;
    private LineRenderer lineRenderer;
    private bool initialized;
    private float timer;
    private bool isShowed;

    /// <summary>
    /// lineRenderer is fetched only here, so DrawLineToPoint must not run before Start.
    /// </summary>
    void Start()
    {
        lineRenderer = GetComponent<LineRenderer>();
        Init();
    }

    public virtual void Init()
    {
        lineRenderer.startColor = color;
        lineRenderer.endColor = color;
        initialized = true;
    }

    public void DrawLineToPoint(Vector3 point)
    {
        ShowLine(true);
        timer = 0;
        lineRenderer.SetPosition(1, point);
        lineRenderer.SetPosition(0, transform.position);
        isShowed = true;
    }

    public void Update()
    {
        if (!initialized)
        {
            return;
        }
        // The timer advances only while the line is shown. Once it reaches pulseDuration, the line
        // collapses onto this object and turns clear.
        if (timer >= pulseDuration)
        {
            timer = 0;
            isShowed = false;
            lineRenderer.SetPosition(1, transform.position);
            ShowLine(false);
        }
        else if (timer < pulseDuration && isShowed)
        {
            timer += Time.deltaTime;
        }
        // Runs every frame after Init, whether or not a line is shown.
        UpdateCall();
    }

    private void ShowLine(bool show)
    {
        lineRenderer.startColor = show ? color : Color.clear;
        lineRenderer.endColor = show ? color : Color.clear;
    }

    public virtual void UpdateCall()
    {

    }
}
