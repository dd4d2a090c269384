/*
 * Coordinates all hints through a static instance set in Awake. Hints register by type, and
 * CanShowHint works as a global lock that admits one hint at a time. Granting a show sets state to
 * Show, and Update releases the lock after showTime seconds, so with the default of 4 no other
 * hint can play for 4 seconds. Every member goes through instance, so this component must have
 * woken before any hint registers or asks to play.
 */
using System.Collections.Generic;
using UnityEngine;

public class HintManager : MonoBehaviour
{
    public static HintManager instance;

    public List<Hint> eggHints;
    public List<Hint> giftHints;
    public HintManState state;
    public float showTime = 4;
    public float showTimer;

    private void Awake()
    {
        instance = this;
        eggHints = new List<Hint>();
        giftHints = new List<Hint>();
        state = HintManState.None;
    }

    public static void ManageHint(Hint _hint)
    {
        switch(_hint.type)
        {
            case HintType.HintTapEgg:
                instance.eggHints.Add(_hint);
                break;
            case HintType.HintTapGift:
                instance.giftHints.Add(_hint);
                break;
        }
    }

    public static bool CanShowHint(Hint _hint)
    {
        bool canShow = true;

        // Both conditions must hold: the lock must be free, and the hint's parent object must be
        // in view as World.ObjectIsInCameraView reports. A hint that is off screen leaves the lock
        // untouched.
        if(instance.state == HintManState.None && World.ObjectIsInCameraView(_hint.gameObject.transform.parent.gameObject))
        {
            instance.state = HintManState.Show;
        }
        else
        {
            canShow = false;
        }

        return canShow;
    }

    public static void ResetEggHintTimers()
    {
        foreach(Hint _hint in instance.eggHints)
        {
            // Destroyed Unity objects compare equal to null, so an entry whose hint was destroyed
            // without RemoveHint is skipped.
            if(_hint != null)
                _hint.ResetRepeatTimer();
        }
    }

    public static void ResetGiftHintTimers()
    {
        foreach (Hint _hint in instance.giftHints)
        {
            if(_hint != null)
                _hint.ResetRepeatTimer();
        }
    }

    public static void RemoveHint(Hint _hint)
    {
        switch (_hint.type)
        {
            case HintType.HintTapEgg:
                if(instance.eggHints.Contains(_hint))
                {
                    instance.eggHints.Remove(_hint);
                }
                break;
            case HintType.HintTapGift:

                if(instance.giftHints.Contains(_hint))
                {
                    instance.giftHints.Remove(_hint);
                }

                break;
        }
    }

    void Update()
    {
        switch(state)
        {
            case HintManState.Show:
                showTimer += Time.deltaTime;
                if(showTimer >= showTime)
                {
                    // Clearing the timer lets the next granted show count a full showTime again.
                    showTimer = 0;
                    state = HintManState.None;
                }
                break;
        }
    }
}
