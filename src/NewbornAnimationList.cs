/*
 * Builds the newborn's animation controller from the sibling BaseBabyBehaviour's Spine skeleton,
 * which it initializes first. It then fills the awake, eat, sleep, eat-end and sleep-end weighted
 * lists from their inspector arrays through the base class's AddRefs.
 */
using Spine;
using UnityEngine;

public class NewbornAnimationList : AnimationListBase
{
    public WeightedAsset[] AwakeRefs;
    public WeightedAsset[] EatRefs;
    public WeightedAsset[] SleepRefs;
    public WeightedAsset[] EatEndRefs;
    public WeightedAsset[] SleepEndRefs;

    [HideInInspector] public WeightedAnimList awakes;
    [HideInInspector] public WeightedAnimList eats;
    [HideInInspector] public WeightedAnimList sleeps;
    [HideInInspector] public WeightedAnimList eatEnds;
    [HideInInspector] public WeightedAnimList sleepEnds;

    public override SpineAnimationsController Init()
    {
        var skeletonAnimation = GetComponent<BaseBabyBehaviour>().spine;
        skeletonAnimation.Initialize(false);
        actions = new SpineAnimationsController(skeletonAnimation);

        AddRefs(ref awakes, AwakeRefs);
        AddRefs(ref eats, EatRefs);
        AddRefs(ref sleeps, SleepRefs);
        AddRefs(ref eatEnds, EatEndRefs);
        AddRefs(ref sleepEnds, SleepEndRefs);

        return actions;
    }
}
