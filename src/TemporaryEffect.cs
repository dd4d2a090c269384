/*
 * Runs onStart at once inside Init, then calls onUpdate every frame with the elapsed seconds. When
 * the timer reaches duration, it calls onEnd once and destroys itself.
 */
using UnityEngine;
using TMPro;
using System;

public class TemporaryEffect : MonoBehaviour
{
    float duration;
    float timer;
    Action onEnd;
    Action<float> onUpdate;
    bool initialized;

    public void Init(float duration, Action onStart, Action<float> onUpdate, Action onEnd)
    {
        this.duration = duration;
        this.onEnd = onEnd;
        this.onUpdate = onUpdate;
        onStart?.Invoke();
        initialized = true;
    }

    private void Update()
    {
        if (!initialized)
        {
            return;
        }
        // onUpdate gets the elapsed time before this frame's delta is added, so the first call
        // receives 0; a duration of 0 ends on that first frame.
        onUpdate?.Invoke(timer);
        timer += Time.deltaTime;
        if (timer >= duration)
        {
            onEnd?.Invoke();
            Destroy(gameObject);
        }
    }
}
