/*
 * Wraps one screen touch, or a synthetic one built from a screen point, with its world position in
 * a given camera. It marks the touch as a swipe once it is older than 0.05 seconds and has moved
 * far enough in world space. Callers refresh it through UpdatePosition.
 */
using UnityEngine;

public class DorvaraTouch
{
    public Touch touch;
    public Camera camSpace;
    public Vector3 pos;
    public Vector3 screenPos;
    public Vector3 startPos;
    public bool active;
    public TouchGesture gesture;
    public float startTime;
    public float swipeDistanceThreshold = 0.2f;
    private bool swipeTested;
    private Vector3 prevPos;
    private Vector3 currentPos;


    public Vector2 swipeDirection;
    public float swipeDistance;

    public DorvaraTouch(Touch _touch, Camera _camSpace)
    {
        touch = _touch;
        camSpace = _camSpace;
        active = true;
        UpdatePosition();
        startPos = pos;
        startTime = Time.time;

    }
    public DorvaraTouch(Vector2 screenPosition, Camera _camSpace)
    {
        touch = new Touch();
        touch.position = screenPosition;
        camSpace = _camSpace;
        active = true;
        UpdatePosition();
        startPos = camSpace.ScreenToWorldPoint(screenPosition);
        startTime = Time.time;
    }

    public void UpdatePosition()
    {
        if(camSpace != null)
        {
            pos = camSpace.ScreenToWorldPoint(touch.position);
            currentPos = screenPos = touch.position;

            // Both constructors call UpdatePosition before startPos is set, so that first call
            // returns here with startPos still zero.
            if (startPos == Vector3.zero)
            {
                return;
            }

            // The swipe test runs once per touch; a touch that has not moved past the threshold by
            // then is never reclassified.
            if (!swipeTested)
            {
                if (Time.time > startTime + 0.05f)
                {
                    swipeTested = true;

                    // Distance is in world units between the start and current positions, with z
                    // dropped by the Vector2 conversion.
                    swipeDistance = Vector2.Distance(startPos, pos);
                    if (swipeDistance >= swipeDistanceThreshold)
                    {
                        // Current minus previous, so the direction follows the finger.
                        swipeDirection = (currentPos - prevPos);
                        swipeDirection.Normalize();
                        gesture = TouchGesture.Swipe;
                    }
                }
            }

            prevPos = touch.position;
        }
    }
}
