using UnityEngine;

/// <summary>
/// On the room camera: a finger on the floor or on empty space drags the view sideways, and x
/// stays within the room's walls.
/// </summary>
public class CameraMovement : MonoBehaviour
{
    public Camera cam;

    DorvaraTouch touch;
    float lastTouchX;

    void Awake()
    {
        if (cam == null)
        {
            cam = GetComponent<Camera>();
        }
    }

    public void BeginDragging(DorvaraTouch _touch)
    {
        touch = _touch;
        lastTouchX = _touch.touch.position.x;
    }

    public void MovePosition(float dx)
    {
        Vector3 pos = transform.position;
        pos.x += dx;
        if (World.instance != null && cam != null)
        {
            // Same clamp as World's: half the view width inside each wall.
            float camW = cam.orthographicSize * cam.aspect;
            pos.x = Mathf.Clamp(pos.x, -World.instance.roomWidthLeft + camW, World.instance.roomWidthRight - camW);
        }
        transform.position = pos;
    }

    // LateUpdate, so the touch has been refreshed by InputManager this frame.
    void LateUpdate()
    {
        if (touch == null)
        {
            return;
        }

        float x = touch.touch.position.x;
        // While an animal or item is dragged, the finger moves that instead of the view.
        bool draggingObject = World.instance != null && World.instance.isDraggingObject;
        if (!draggingObject && cam != null && Screen.height > 0)
        {
            // The world under the finger follows it: moving the finger left moves the view right.
            float worldPerPixel = cam.orthographicSize * 2f / Screen.height;
            MovePosition((lastTouchX - x) * worldPerPixel);
        }
        lastTouchX = x;

        if (!touch.active || touch.touch.phase == TouchPhase.Ended)
        {
            touch = null;
        }
    }
}
