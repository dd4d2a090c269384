/*
 * Shakes a camera: while shakeDuration is positive, each frame sets its local position to the one
 * stored in OnEnable plus a random point within radius shakeAmount, and lowers the duration by
 * frame time times decreaseFactor. Afterwards it holds the stored position.
 */
using UnityEngine;

public class CameraShake : MonoBehaviour
{
    public Transform camTransform;

    public float shakeDuration;
    public float shakeAmount = 0.7f;
    public float decreaseFactor = 1;

    Vector3 originalPos;

    void Awake()
    {
        if (camTransform == null)
        {
            camTransform = GetComponent(typeof(Transform)) as Transform;
        }
    }

    void OnEnable()
    {
        originalPos = camTransform.localPosition;
    }

    void Update()
    {
        if (shakeDuration > 0)
        {
            camTransform.localPosition = originalPos + Random.insideUnitSphere * shakeAmount;

            shakeDuration -= Time.deltaTime * decreaseFactor;
        }
        else
        {
            shakeDuration = 0f;
            camTransform.localPosition = originalPos;
        }
    }
}
