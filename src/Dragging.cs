using UnityEngine;

public class Dragging : MonoBehaviour
{
    DorvaraTouch touch;
    SpringJoint joint;
    bool isDragging;

    public float z;

    private void Awake()
    {
        joint = GetComponent<SpringJoint>();
    }

    void Update()
    {
        if (isDragging)
        {
            Vector3 position = new Vector3(touch.touch.position.x, touch.touch.position.y, 0);
            position = Camera.main.ScreenToWorldPoint(position);
            // This moves the point along the camera's forward axis so the dragged object stays near
            // depth z for a tilted camera.
            float forwardDistance = (position.z - z) / Mathf.Sin(Mathf.Deg2Rad * (90f - Camera.main.transform.eulerAngles.x));
            position = position + Camera.main.transform.forward.normalized * -1 * forwardDistance;
            this.transform.position = position;
        }
    }

    public void dragObject(Rigidbody rb, DorvaraTouch _touch)
    {
        // The spring pulls the body toward this object as it follows the touch.
        joint.connectedBody = rb;
        isDragging = true;
        touch = _touch;
    }
    public void stopDragging()
    {
        joint.connectedBody = null;
        isDragging = false;
    }
}
