/*
 * Builds an egg's animation controller from the sibling BaseBabyBehaviour's Spine skeleton, which
 * it initializes first, then fills the idle and hatch weighted lists from their inspector arrays.
 */
using Spine;
using UnityEngine;

public class EggAnimationList : AnimationListBase
{
    public WeightedAsset[] EggIdleRefs;
    public WeightedAsset[] EggHatchRefs;

    [HideInInspector] public WeightedAnimList eggIdles;
    [HideInInspector] public WeightedAnimList eggHatches;


    public override SpineAnimationsController Init()
    {
        var skeletonAnimation = GetComponent<BaseBabyBehaviour>().spine;
        skeletonAnimation.Initialize(false);
        actions = new SpineAnimationsController(skeletonAnimation);

        AddRefs(ref eggIdles, EggIdleRefs);
        AddRefs(ref eggHatches, EggHatchRefs);

        return actions;
    }
}
