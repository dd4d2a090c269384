/*
 * Builds a Spine animation controller for the given skeleton, registers the idle and active
 * animation references, and records track 0 as the movement track.
 */
using UnityEngine;
using Spine.Unity;
using Spine;
public class DemaskingMachineAnimationsList : AnimationListBase
{
    public AnimationReferenceAsset IdleRef;
    public AnimationReferenceAsset ActiveRef;

    public SpineAni Idle;
    public SpineAni Active;

    public SkeletonAnimation skeleton;
    public override SpineAnimationsController Init()
    {
        actions = new SpineAnimationsController(skeleton);
        Idle = actions.AddRef(IdleRef);
        Active = actions.AddRef(ActiveRef);
        TrackMovement = actions.GetTrackByIndex(0);
        return actions;
    }
}
