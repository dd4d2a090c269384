/*
 * Wraps the skate's Spine skeleton in a SpineAnimationsController and turns three
 * inspector-assigned animation references into SpineAni handles, which stay unset until Init runs.
 */
using UnityEngine;
using Spine.Unity;

public class AnimationListSkate : AnimationListBase
{
    public AnimationReferenceAsset IdleRef;
    public AnimationReferenceAsset RideLeftRef;
    public AnimationReferenceAsset RideRightRef;


    public SpineAni Idle,
                    RideLeft,
                    RideRight;

    public Spine.Unity.SkeletonAnimation skeleton;

    public override SpineAnimationsController Init()
    {
        actions             = new SpineAnimationsController(skeleton);
        // Each reference is added with 0 as its second argument, the same index Init later
        // resolves into TrackMovement.
        Idle                = actions.AddRef(     IdleRef,     0);
        RideLeft            = actions.AddRef(     RideLeftRef, 0);
        RideRight           = actions.AddRef(     RideRightRef,0);

        TrackMovement       = actions.GetTrackByIndex(0);

        return actions;
    }
}
