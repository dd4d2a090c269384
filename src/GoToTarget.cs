/*
 * Moves its object toward a target each LateUpdate, by smooth damping or a fixed lerp fraction,
 * optionally in screen space, and invokes a UnityEvent once it is close enough. Init leaves the
 * component disabled, so Enable must follow before anything moves. The delay counts down only
 * while the component is enabled.
 */
using UnityEngine;
using CalneNor;

public class GoToTarget : MonoBehaviour
{

    public GoToType goToType;
    public Transform target;
    public float smoothTime = 0.3f;
    public float distanceThreshold = 0.01f;
    public bool snapToPosOnComplete = true;
    public bool completed;
    private Vector3 velocity;
    private Vector3 initialPos;
    private float delay;
    public UnityEngine.Events.UnityEvent action;
    private bool targetToScreenSpace;

    public void Enable()
    {
        enabled = true;
    }

    public void Disable()
    {
        enabled = false;
    }

    public void SetTarget(Transform _target)
    {
        target = _target;
    }

    public void Init(Transform _target, float _delay = 0, bool _targetToScreenSpace = false)
    {
        delay = _delay;
        completed = false;
        this.enabled = false;
        targetToScreenSpace = _targetToScreenSpace;
        SetTarget(_target);
    }

    public void Clear()
    {
        target = null;
        completed = false;
        enabled = false;
    }

    public void DestroyGO()
    {
        Destroy(gameObject);
    }

    void LateUpdate()
    {
        if (target == null)
            return;
        if (delay <= 0)
        {
            if (!completed)
            {
                var targetValue = target.position;
                if (targetToScreenSpace)
                {
                    // Screen-space mode converts the target for UI objects.
                    targetValue = Camera.main.WorldToScreenPoint(targetValue);
                }
                switch (goToType)
                {
                    case GoToType.SMOOTH_DAMP:
                        transform.position = Vector3.SmoothDamp(transform.position, targetValue, ref velocity, smoothTime);
                        break;
                    case GoToType.LERP:
                        // Here smoothTime is the fraction of the remaining distance covered per
                        // frame, so 0.3 closes 30% of the gap each frame.
                        transform.position = Vector3.Lerp(transform.position, targetValue, smoothTime);
                        break;
                }

                Vector3 diff = targetValue - this.transform.position;
                // The threshold is compared with the squared distance, so 0.01 completes within
                // 0.1 units.
                if (diff.sqrMagnitude < distanceThreshold)
                {
                    // Once completed, the object stops moving until Init or Clear resets this
                    // flag.
                    completed = true;

                    if (snapToPosOnComplete)
                        transform.position = targetValue;
                    if (action != null)
                        action.Invoke();
                }
            }
        }
        else
            delay -= Time.deltaTime;
    }
}
