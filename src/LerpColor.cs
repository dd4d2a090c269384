using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Colour flash: StartLerp tints the graphic towards color and back to its own colour over
/// duration.
/// </summary>
public class LerpColor : MonoBehaviour
{
    public Graphic graphic;
    public Color color = new Color(1f, 0.3f, 0.3f, 1f);
    public float duration = 0.4f;

    Color baseColor;
    float timer;
    bool flashing;

    public void StartLerp()
    {
        if (graphic == null)
        {
            graphic = GetComponent<Graphic>();
            if (graphic == null)
            {
                return;
            }
        }

        // A flash already running starts over from the colour it had before it.
        if (!flashing)
        {
            baseColor = graphic.color;
        }
        flashing = true;
        timer = 0f;
    }

    void Update()
    {
        if (!flashing)
        {
            return;
        }

        timer += Time.deltaTime;
        if (timer >= duration)
        {
            flashing = false;
            graphic.color = baseColor;
            return;
        }

        graphic.color = Color.Lerp(baseColor, color, Mathf.Sin(timer / duration * Mathf.PI));
    }
}
