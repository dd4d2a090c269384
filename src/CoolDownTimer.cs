using UnityEngine;

/// <summary>
/// Tracks one object's cooldown and blocks other objects of the same kind until the time runs out.
/// </summary>
public class CoolDownTimer : MonoBehaviour
{
    public float time = 2.5f;
    float timer;
    float assignedTime;

    [HideInInspector]
    public ToyType toyType;
    [HideInInspector]
    public SpawnType spawnType;

    TimerState state;
    public GameObject timerObject;

    // Use this for initialization
    void Awake()
    {
        state = TimerState.None;
    }

    public void StartTimer(GameObject _obj, float _customTimeValue = float.NaN)
    {
        // NaN is the default meaning "use time". Any real value, including 0, overrides it, and 0
        // completes on the first Update.
        if (!float.IsNaN(_customTimeValue))
        {
            assignedTime = _customTimeValue;
        }
        else
        {
            assignedTime = time;
        }

        timerObject = _obj;
        state = TimerState.Counting;
    }

    void Complete()
    {
        state = TimerState.Completed;
        // Reset runs right after Completed is set, so the state ends as None and Completed never
        // persists.
        Reset();
    }

    public void Reset()
    {
        this.timerObject = null;
        state = TimerState.None;
        timer = 0;
    }

    public bool IsCoolDownCompleteForObject(GameObject _obj)
    {
        // With no tracked object, every object counts as ready.
        bool complete = true;

        if (timerObject == null)
        {
            return complete;
        }

        // Not ready when both objects are toys of the same toy_type, or when both carry
        // BedBehaviour, ToyBallPit or ToyBox. Any other pairing is ready even while counting.
        ToyBase toyInTimerObject = timerObject.GetComponent<ToyBase>();
        
        if (toyInTimerObject != null)
        {
            // if timerObject has a toy with component assigned to it, first check if the object we're checking for cooldown has a toy script
            // if the _obj has a toy as well, then it is the same type of toy, return false;
            // if not, then we don't want to return false
            ToyBase toyInCheckedObject = _obj.GetComponent<ToyBase>();

            if (toyInCheckedObject != null)
            {
                if (toyInTimerObject.toy_type == toyInCheckedObject.toy_type)
                {
                    complete = false;
                }
            }
        }

        // i want to check if the object has a bed in it
        // if it does, check of the object we're checking for cooldown has a bed in it
        // if it does, then we want to return false
        if (timerObject.GetComponent<BedBehaviour>() != null)
        {
            if (_obj.GetComponent<BedBehaviour>() != null)
            {
                complete = false;
            }
        }

        if (timerObject.GetComponent<ToyBallPit>() != null)
        {
            if (_obj.GetComponent<ToyBallPit>() != null)
            {
                complete = false;
            }
        }

        if(timerObject.GetComponent<ToyBox>() != null)
        {
            if(_obj.GetComponent<ToyBox>() != null)
            {
                complete = false;
            }
        }

        return complete;
    }

    // Update is called once per frame
    void Update()
    {
        switch (state)
        {
            case TimerState.Counting:
            {
                    timer += Time.deltaTime;
                    // Completes on the first frame the accumulated time reaches the assigned time,
                    // so it can run over by up to one frame.
                    if (timer >= assignedTime)
                    {
                        Complete();
                    }
                    break;
            }
        }
    }
}
