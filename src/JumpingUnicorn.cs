/*
 * Animates a Spine unicorn jumping from one point to another. A caller invokes PerformJump once
 * per frame with the same target until its callback fires. Each call advances a small state
 * machine: a takeoff squat, then a looping in-air animation while the body follows a parabola,
 * then a landing squat, then idle. Init must run first, since it records the start position,
 * applies the skin and builds the animation controller.
 */
using System;
using UnityEngine;
using Spine;
using Spine.Unity;

public class JumpingUnicorn : MonoBehaviour
{
    public TrackEntry trackEntry;
    [HideInInspector]
    public SpineAnimationsController animController;
    public UnicornDancingAnimationList animList;

    public SkeletonAnimation skeletonAnimation;
    public Vector3 startingPos;

    float speed;

    bool jumpSetup;
    float jumpTime;
    JumpState jumpState;
    Vector3 jumpStartPos;
    public void Init(int skin, float animSpeed)
    {
        // DanceGameManager jumps the unicorn back to startingPos after its jumps.
        startingPos = this.transform.position;
        skeletonAnimation.Initialize(false);
        speed = animSpeed;
        try
        {
            // If the skin name is rejected with an ArgumentException, the SmallBlue skin is used
            // instead.
            skeletonAnimation.Skeleton.SetSkin(AnimalData.GetUnicornTypesToString((UnicornTypes)skin, true));
        }
        catch (System.ArgumentException e)
        {
            Debug.LogError(e.Message);
            skeletonAnimation.Skeleton.SetSkin(UnicornTypes.SmallBlue.ToString());
        }
        // Resetting the slots and applying the state makes the slots take the new skin's
        // attachments.
        skeletonAnimation.Skeleton.SetSlotsToSetupPose();
        skeletonAnimation.AnimationState.Apply(skeletonAnimation.Skeleton);
        animController = animList.Init();
        animController.PlayAnimation(GetAnimation(Animations.Idle, 0), true, Direction.Neutral).TimeScale = animSpeed;
    }

    public void PerformJump(Vector3 startPos, Vector3 targetPos, Action onFinish)
    {
        // startPos is read only on the first call of a jump; later per-frame calls pass the
        // current position, which is ignored.
        if (!jumpSetup)
        {
            SetupJump(startPos);
        }
        switch (jumpState)
        {
            case JumpState.Start:
                // The takeoff squat must finish before the body starts moving.
                if (trackEntry != null && trackEntry.IsComplete)
                {
                    jumpState = JumpState.InAir;
                    trackEntry = animController.PlayAnimation(GetAnimation(Animations.InTheAir), true, Direction.Neutral);
                    trackEntry.TimeScale = speed;
                }
                break;
            case JumpState.InAir:
                // From jumpTime 0.85 on, a non-looping squat is played so the landing animation is
                // under way before arrival; the End state waits for that entry to complete.
                if (jumpTime >= 0.85f)
                {
                    trackEntry = animController.PlayAnimation(GetAnimation(Animations.Squat), false, Direction.Neutral);
                    trackEntry.TimeScale = speed;
                }
                if (AnimateFromTo(jumpStartPos, targetPos))
                {
                    jumpState = JumpState.End;
                }
                break;
            case JumpState.End:
                if (trackEntry != null && trackEntry.IsComplete)
                {
                    // Clearing jumpSetup and returning to Neutral lets the next call start a fresh
                    // jump.
                    jumpSetup = false;
                    trackEntry = null;
                    jumpState = JumpState.Neutral;
                    animController.PlayAnimation(GetAnimation(Animations.Idle, 0), true, Direction.Neutral).TimeScale = 1;
                    onFinish?.Invoke();
                }
                break;
            default:
                break;
        }
    }

    void SetupJump(Vector3 startPos)
    {
        jumpSetup = true;
        jumpTime = 0;
        jumpStartPos = startPos;
        // Setup enters Start only from Neutral, so a jump already under way keeps its state.
        if (jumpState == JumpState.Neutral)
        {
            jumpState = JumpState.Start;
            animController.ResetTrack(animList.TrackMovement);
            trackEntry = animController.PlayAnimation(GetAnimation(Animations.Squat), false, Direction.Neutral);
            trackEntry.TimeScale = speed;
        }
    }

    public bool AnimateFromTo(Vector3 _startPos, Vector3 _endPos)
    {
        // The takeoff sound plays only on the first frame, while jumpTime is still 0.
        if (jumpTime<=0)
            SoundController.instance.PlaySound(Sounds.AnimalJump, 2, true, transform.position.x);
        // Progress runs from 0 to 1 at speed per second, so a jump lasts about 1/speed seconds:
        // about 0.33 s at levelSpeed 3.
        jumpTime += Time.deltaTime * speed;
        transform.position = World.Parabola(_startPos, _endPos, 1, jumpTime);
        if (jumpTime>=1)
            SoundController.instance.PlaySound(Sounds.AnimalDrop, 1, true,transform.position.x);
        if (jumpTime >= 1)
        {
            // Snaps exactly onto the target, since the last step can carry jumpTime past 1.
            transform.position = _endPos;
            return true;
        }
        else
            return false;
    }
    public SpineAni GetAnimation(Animations anim, int index = -1)
    {
        switch (anim)
        {
            case Animations.Squat:
                // Index -1 picks a random entry from the weighted list; any other index picks that
                // specific entry.
                if (index == -1)
                    return animList.bodySquats.RandomAnim();
                else
                    return animList.bodySquats.SpecificAnim(index);
            case Animations.InTheAir:
                if (index == -1)
                    return animList.bodyInTheAirs.RandomAnim();
                else
                    return animList.bodyInTheAirs.SpecificAnim(index);

            case Animations.Dance:
                if (index == -1)
                    return animList.bodyDances.RandomAnim();
                else
                    return animList.bodyDances.SpecificAnim(index);
            case Animations.Idle:
                if (index == -1)
                    return animList.bodyIdles.RandomAnim();
                else
                    return animList.bodyIdles.SpecificAnim(index);
            default:
                return animList.bodyIdles.RandomAnim();
        }
    }
}
