/*
 * Builds the animation controller for a baby that covers both the egg and newborn stages. It fills
 * eight weighted lists from their inspector arrays and exposes track 0 as TrackMovement.
 */
using Spine;
using Spine.Unity;
using UnityEngine;

public class NewbornUnicornAnimList : AnimationListBase
{
    public WeightedAsset[] BabyEatRefs;
    public WeightedAsset[] BabyEatEndRefs;
    public WeightedAsset[] BabyIdleRefs;
    public WeightedAsset[] BabySleepRefs;
    public WeightedAsset[] BabySleepEndRefs;
    public WeightedAsset[] EggClickRefs;
    public WeightedAsset[] EggHatchRefs;
    public WeightedAsset[] EggIdleRefs;

    [HideInInspector] public WeightedAnimList babyEats;
    [HideInInspector] public WeightedAnimList babyEatEnds;
    [HideInInspector] public WeightedAnimList babyIdles;
    [HideInInspector] public WeightedAnimList babySleeps;
    [HideInInspector] public WeightedAnimList babySleepEnds;
    [HideInInspector] public WeightedAnimList eggClicks;
    [HideInInspector] public WeightedAnimList eggHatches;
    [HideInInspector] public WeightedAnimList eggIdles;


    public override SpineAnimationsController Init()
    {
        // The base Init runs first; the controller it may set is then replaced by one built from
        // the first SkeletonAnimation on this object or its children.
        base.Init();
        actions = new SpineAnimationsController(GetComponentInChildren<SkeletonAnimation>());

        // No track argument is passed, so every baby and egg clip shares one track.
        AddRefs(ref babyEats, BabyEatRefs);
        AddRefs(ref babyEatEnds, BabyEatEndRefs);
        AddRefs(ref babyIdles, BabyIdleRefs);
        AddRefs(ref babySleeps, BabySleepRefs);
        AddRefs(ref babySleepEnds, BabySleepEndRefs);
        AddRefs(ref eggClicks, EggClickRefs);
        AddRefs(ref eggHatches, EggHatchRefs);
        AddRefs(ref eggIdles, EggIdleRefs);

        TrackMovement = actions.GetTrackByIndex(0);

        return actions;
    }
}
