/*
 * Drives one repeating attention animation on an egg or a gift. Once it is enabled and registered
 * with HintManager, it waits waitTime seconds and then, every finalRepeatInterval seconds, asks
 * HintManager whether a hint may play. HintManager lets a hint play only when no other hint is
 * playing and its parent is in camera view. A hint that plays makes the manager restart the repeat
 * timers of every hint of the same type. Init, if it is used, must come before Enable, because
 * Enable files the hint in a list chosen by its type.
 */
using UnityEngine;

public class Hint : MonoBehaviour
{
    /// <summary>
    /// Base interval. Each cycle adds a whole-second jitter from Random.Range(-2, 2), which with
    /// int bounds gives -2, -1, 0 or 1, so a value of 10 gives 8 to 11 seconds.
    /// </summary>
    public float repeatInterval = 10;
    public float finalRepeatInterval = 10;
    public float repeatIntervalTimer = 0;
    /// <summary>
    /// Delay before repeat counting starts; waitTimer keeps growing and is cleared only by
    /// ResetWaitTimer.
    /// </summary>
    public float waitTime = 5;
    public float waitTimer;
    public Animator animator;
    public AnimationClip animationClip;
    public HintState state;

    public HintType type;

    void Start()
    {
        finalRepeatInterval = repeatInterval + Random.Range(-2, 2);

        // A hint set to Enable in the scene registers itself here.
        if(state == HintState.Enable)
        {
            Enable();
        }
    }

    public void Init(HintType _type, float _repeatInterval = 0, float _waitTime = 0)
    {
        if(_repeatInterval != 0)
        {
            // Kept in repeatInterval, which Start and ResetRepeatTimer read again.
            repeatInterval = _repeatInterval;
            finalRepeatInterval = _repeatInterval + Random.Range(-2, 2);
        }

        if(_waitTime != 0)
            waitTime = _waitTime;

        type = _type;
        // Starting the repeat timer at the full interval means the first show comes right after
        // the wait, or one second later when the jitter is +1.
        repeatIntervalTimer = repeatInterval;
    }

    public void Enable()
    {
        HintManager.ManageHint(this);
        state = HintState.Enable;
    }

    public void Disable()
    {
        state = HintState.Disable;
    }

    public void ResetWaitTimer()
    {
        waitTimer = 0;
    }

    public void ResetRepeatTimer()
    {
        repeatIntervalTimer = 0;
        finalRepeatInterval = repeatInterval + Random.Range(-2, 2);
    }

    public void DestroyHint()
    {
        state = HintState.Destroy;
        HintManager.RemoveHint(this);
        // Destroy(this) removes only this component; the GameObject and its Animator stay.
        Destroy(this);
    }

    void Update()
    {
        switch(state)
        {
            case HintState.Enable:
                switch (type)
                {
                    case HintType.HintTapEgg:
                        waitTimer += Time.deltaTime;
                        if (waitTimer >= waitTime)
                        {
                            repeatIntervalTimer += Time.deltaTime;
                            if (repeatIntervalTimer >= finalRepeatInterval)
                            {
                                if(HintManager.CanShowHint(this))
                                {
                                    animator.Play(animationClip.name);
                                    HintManager.ResetEggHintTimers();
                                }

                                // This runs whether or not the manager allowed the show, so a
                                // blocked hint waits a whole new interval before it asks again.
                                ResetRepeatTimer();
                            }
                        }
                        break;
                    case HintType.HintTapGift:
                        waitTimer += Time.deltaTime;
                        if(waitTimer >= waitTime)
                        {
                            repeatIntervalTimer += Time.deltaTime;
                            if(repeatIntervalTimer >= finalRepeatInterval)
                            {
                                if (HintManager.CanShowHint(this))
                                {
                                    animator.Play(animationClip.name);
                                    HintManager.ResetGiftHintTimers();
                                }

                                ResetRepeatTimer();
                            }
                        }
                        break;
                }

            break;
        }
    }
}
