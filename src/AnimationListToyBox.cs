/*
 * Init wraps the toy box's Spine skeleton in a controller, turns the Idle and OnAnimal references
 * into SpineAni handles added with index 0, and binds TrackMovement to that same index.
 */
using UnityEngine;
using Spine.Unity;

public class AnimationListToyBox : AnimationListBase
{

    public AnimationReferenceAsset IdleRef;
    public AnimationReferenceAsset OnAnimalRef;


    public SpineAni Idle,
                    OnAnimal;

    public Spine.Unity.SkeletonAnimation skeleton;

    public override SpineAnimationsController Init()
    {
        actions             = new SpineAnimationsController(skeleton);
        Idle                = actions.AddRef(     IdleRef,      0);
        OnAnimal            = actions.AddRef(     OnAnimalRef,  0);

        TrackMovement       = actions.GetTrackByIndex(0);

        return actions;
    }
}
