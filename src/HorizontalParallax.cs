/*
 * Shifts this object sideways by a fraction of a target's local x, keeping its own y and z, to
 * make a parallax layer.
 */
using UnityEngine;

public class HorizontalParallax : MonoBehaviour
{
    public Transform target;
    [Range(-1, 1)]
    public float rate;
    Transform objTransform;
    private float startLocalX;

    void Awake ()
    {
        objTransform = transform;
        startLocalX = objTransform.localPosition.x;
    }

    /// <summary>
    /// Runs in LateUpdate, so the target's move for this frame is already applied.
    /// </summary>
    void LateUpdate ()
    {
        // With rate 0.5 and the target at x 10, the layer sits 5 units right of its start; a
        // negative rate moves it the other way.
        float offsetX = target.localPosition.x * rate;

        objTransform.localPosition = new Vector3 (startLocalX + offsetX,
            objTransform.localPosition.y, objTransform.localPosition.z);
    }
}
