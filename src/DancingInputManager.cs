/*
 * Tracks one mouse-driven touch from press to release, updating its screen position each frame,
 * and hit-tests only at the moment of the press.
 */
using UnityEngine;

/// <summary>
/// Turns mouse input into a DorvaraTouch and forwards the initial press to any ITouchable under the
/// cursor.
/// </summary>
public class DancingInputManager : MonoBehaviour
{
    Camera gameCamera;
    DorvaraTouch mouseTouch;

    private void Start()
    {
        gameCamera = Camera.main;
    }

    private void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            mouseTouch = new DorvaraTouch(Input.mousePosition, gameCamera);
            mouseTouch.touch.phase = TouchPhase.Began;
            // Only the press is hit-tested, so dragging onto another object never touches it.
            TryTouchObject(Input.mousePosition);
        }

        if (mouseTouch != null)
        {
            mouseTouch.touch.position = Input.mousePosition;
            mouseTouch.UpdatePosition();
            if (Input.GetMouseButtonUp(0))
            {
                mouseTouch.touch.phase = TouchPhase.Ended;
            }
            // Release sets Ended and the touch is dropped in the same frame, so the next touch
            // needs a new press.
            if (mouseTouch.touch.phase == TouchPhase.Ended)
            {
                mouseTouch = null;
            }
        }
    }

    void TryTouchObject(Vector3 mousePosition)
    {
        // OverlapPoint returns a single collider, so only one touchable under the cursor receives
        // the touch.
        Collider2D collider = Physics2D.OverlapPoint(gameCamera.ScreenToWorldPoint(mousePosition));
        if (collider != null && collider.GetComponent<ITouchable>() != null)
        {
            collider.GetComponent<ITouchable>().OnTouch(mouseTouch);
        }
    }
}
