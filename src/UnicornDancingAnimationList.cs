/*
 * Builds the Spine animation controller for a unicorn from the SkeletonAnimation in its children
 * and fills four weighted animation lists (squats, idles, dances and in-air) from the inspector
 * arrays; JumpingUnicorn draws its animations from these lists. Track 0 is recorded for movement
 * and track 1 for emotion.
 */
using UnityEngine;
using Spine.Unity;

public class UnicornDancingAnimationList : AnimationListBase
{
    public WeightedAsset[] BodySquatRefs;
    public WeightedAsset[] BodyDanceRefs;
    public WeightedAsset[] BodyInTheAirRefs;
    public WeightedAsset[] BodyIdleRefs;

    [HideInInspector]
    public WeightedAnimList bodySquats;
    [HideInInspector]
    public WeightedAnimList bodyDances;
    [HideInInspector]
    public WeightedAnimList bodyInTheAirs;
    [HideInInspector]
    public WeightedAnimList bodyIdles;
    public override SpineAnimationsController Init()
    {
        base.Init();
        actions = new SpineAnimationsController(GetComponentInChildren<SkeletonAnimation>());
        AddRefs(ref bodySquats, BodySquatRefs);
        AddRefs(ref bodyIdles, BodyIdleRefs);
        AddRefs(ref bodyDances, BodyDanceRefs);
        AddRefs(ref bodyInTheAirs, BodyInTheAirRefs);
        TrackMovement = actions.GetTrackByIndex(0);
        TrackEmotion = actions.GetTrackByIndex(1);
        return actions;
    }
}
