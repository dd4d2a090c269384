using UnityEngine;

/// <summary>
/// Scale pulse: in Lerp the scale swells to (1 + strength) times its rest scale and back, each
/// swell lasting PI / speed seconds; Delay waits before the next swell. With loop it pulses
/// until EndLerp, otherwise once.
/// </summary>
public class LerpScale : MonoBehaviour
{
    public LerpState lerpState;
    public float speed = 8f;
    public float strength = 0.15f;
    // Wait before the first swell, and between swells when looping.
    public float delay;
    public float pause;
    public bool loop;

    Vector3 baseScale;
    float timer;

    public void StartLerp()
    {
        Begin(delay > 0f ? LerpState.Delay : LerpState.Lerp);
    }

    /// <summary>
    /// Sets the pulse and keeps it going until EndLerp. _state is the state it starts in: Delay
    /// waits _delay first; any other state swells at once.
    /// </summary>
    public void StartCustomLerp(LerpState _state, float _speed, float _delay, float _strength, float _pause)
    {
        speed = _speed;
        delay = _delay;
        strength = _strength;
        pause = _pause;
        loop = true;
        Begin(_state == LerpState.Delay ? LerpState.Delay : LerpState.Lerp);
    }

    public void EndLerp()
    {
        if (lerpState != LerpState.Neutral)
        {
            lerpState = LerpState.Neutral;
            transform.localScale = baseScale;
        }
    }

    void Begin(LerpState _state)
    {
        // A pulse already running carries on, so the rest scale is never taken mid-swell.
        if (lerpState != LerpState.Neutral)
        {
            return;
        }

        baseScale = transform.localScale;
        lerpState = _state;
        timer = _state == LerpState.Delay ? delay : 0f;
    }

    void Update()
    {
        switch (lerpState)
        {
            case LerpState.Delay:
                timer -= Time.deltaTime;
                if (timer <= 0f)
                {
                    timer = 0f;
                    lerpState = LerpState.Lerp;
                }
                break;

            case LerpState.Lerp:
                timer += Time.deltaTime;
                float phase = timer * speed;
                if (phase < Mathf.PI)
                {
                    transform.localScale = baseScale * (1f + Mathf.Sin(phase) * strength);
                    break;
                }

                transform.localScale = baseScale;
                if (!loop)
                {
                    lerpState = LerpState.Neutral;
                }
                else if (pause > 0f)
                {
                    timer = pause;
                    lerpState = LerpState.Delay;
                }
                else
                {
                    timer = 0f;
                }
                break;
        }
    }
}
