/*
 * Scales the event system's drag threshold with screen density: at 400 dpi, 400/100*8 gives 32
 * pixels, and a dpi of 0 gives 0.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class DragThreshold : MonoBehaviour
{
    public EventSystem eventSystem;
    public int referenceDPI = 100;
    public float referencePixelDrag = 8;

    void Awake()
    {
        UpdatePixelDrag(Screen.dpi);
    }

    public void UpdatePixelDrag(float screenDpi)
    {
        eventSystem.pixelDragThreshold = Mathf.RoundToInt((screenDpi / referenceDPI) * referencePixelDrag);
    }
}
