// Stand-in for the third-party ProgressBar UI control: a 0..1 value; change callbacks on each change, done callbacks once when its Update shows it full.
using UnityEngine;

public class ProgressBar : MonoBehaviour
{
    public delegate void ValueChange(float value);
    public delegate void ProgressDone();

    float value;
    bool done;
    ValueChange onChange;
    ProgressDone onDone;

    public float Value
    {
        get { return value; }
        set
        {
            float v = Mathf.Clamp01(value);
            if (v != this.value)
            {
                this.value = v;
                if (onChange != null)
                {
                    onChange(v);
                }
            }
        }
    }

    public void OnChange(ValueChange callback)
    {
        onChange += callback;
    }

    public void OnDone(ProgressDone callback)
    {
        onDone += callback;
    }

    public void Update()
    {
        if (!done && value >= 1f && onDone != null)
        {
            done = true;
            onDone();
        }
    }
}
